using UnityEngine;

/// <summary>
/// The panel that holds the level's fish, and how many of them are not caught yet.
/// </summary>
public class FishPlay : MonoBehaviour
{
    public Transform panel;
    public int fishRemaining;

    private void Update()
    {
        // A caught fish leaves the panel, so what stays on it is still to be caught.
        fishRemaining = panel.childCount;
    }
}
