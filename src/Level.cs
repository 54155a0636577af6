using UnityEngine;

/// <summary>
/// The level's data, set in the scene: the moves each bar allows, the start and finish tiles and
/// the boat's angle at the start.
/// </summary>
public class Level : MonoBehaviour
{
    public int mainMovement;
    public int shortcutMovement;
    public Tile start;
    public Tile finish;
    public float rotation;

    private void Start()
    {
        // Handed to the boat as TileMap and Movement hand themselves.
        FindObjectOfType<Player>().level = this;
    }
}
