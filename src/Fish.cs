using UnityEngine;

/// <summary>
/// One fish on its tile; TileMap sets tileX and tileY when it spawns it.
/// </summary>
public class Fish : MonoBehaviour
{
    public int tileX;
    public int tileY;

    private Player player;

    private void Start()
    {
        player = FindObjectOfType<Player>();
    }

    private void Update()
    {
        // Caught, and off the panel, once the boat reaches this tile.
        if (player.tileX == tileX && player.tileY == tileY)
        {
            Destroy(gameObject);
        }
    }
}
