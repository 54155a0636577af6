using UnityEngine;

/// <summary>
/// Holds the ID of the level last won; a won run sets it before the ending scene loads.
/// </summary>
public class LevelSaveLoad : MonoBehaviour
{
    public int levelID;
}
