using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The enemy on the board: from the start of the boat's run it walks its own route, one tile for
/// each tile the boat enters, until the boat stops it.
/// </summary>
public class Enemies : MonoBehaviour
{
    public Tile[] route;

    [Header("JANGAN DI ISI!")]
    public List<Node> currentPath;
    public int tileX;
    public int tileY;
    public bool moving;
    public float remainingMovement;

    private TileMap map;
    private Player player;
    private int boatX;
    private int boatY;

    private void Start()
    {
        map = FindObjectOfType<TileMap>();
        player = FindObjectOfType<Player>();
        Inisiation();
    }

    /// <summary>
    /// Builds the route again and puts the enemy on its first tile.
    /// </summary>
    public void Inisiation()
    {
        currentPath = new List<Node>();
        foreach (Tile t in route)
        {
            map.EnemiesTo(t.x, t.y);
        }
        tileX = route[0].x;
        tileY = route[0].y;
        transform.position = map.TileCoordToWorldCoord(tileX, tileY);
        moving = false;
        remainingMovement = 0;
    }

    private void Update()
    {
        if (moving == false && remainingMovement <= 0 && player.moving == true)
        {
            moving = true;
            remainingMovement = currentPath.Count - 1;
        }

        if (moving == true && remainingMovement > 0 && (player.tileX != boatX || player.tileY != boatY))
        {
            remainingMovement--;
            tileX = currentPath[1].x;
            tileY = currentPath[1].y;
            currentPath.RemoveAt(0);
        }
        boatX = player.tileX;
        boatY = player.tileY;

        transform.position = Vector3.Lerp(transform.position, map.TileCoordToWorldCoord(tileX, tileY), 9 * Time.deltaTime);
    }
}
