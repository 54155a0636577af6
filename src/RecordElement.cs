/*
 * Removes one recorded step, chosen by its index, from whichever record list is active, and
 * deletes the matching child under the parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordElement : MonoBehaviour
{
    public int element;

    public Movement movement;
    public Player player;
    public Transform parent;

    int i = 0;

    void Start()
    {
        movement = FindObjectOfType<Movement>();
        player = FindObjectOfType<Player>();
    }

    public void Destroy()
    {
        // The main record is used when its toggle is on, otherwise the shortcut record. Each
        // removal gives back one allowed move and sets the update flag to false.
        if (movement.main.button.isOn == true)
        {
            movement.main.movementAllowed++;
            movement.main.record.RemoveAt(element);
        }
        else
        {
            movement.shortcut.movementAllowed++;
            movement.shortcut.record.RemoveAt(element);
        }
        Destroy(parent.GetChild(element).gameObject);
        movement.updateCheck = false;
    }
}
