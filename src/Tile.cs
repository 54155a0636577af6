/*
 * Holds a grid cell's coordinates and flags; SetCoordinate asks the map to walk to this cell.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
    public int x;
    public int y;

    public TileMap map;

    public bool objective;
    public bool obstacle;
    public bool disabled;
    public bool enemies;

    public void SetCoordinate()
    {
        map.WalkTo(x, y);
    }
}
