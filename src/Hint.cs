using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ghost that steers the boat through Destination in order; the last one is the finish.
/// </summary>
public class Hint : MonoBehaviour
{
    public List<Tile> Destination;
    public int i;

    private Player player;

    private void Start()
    {
        player = FindObjectOfType<Player>();
    }

    // The hint button; the boat calls it again at each destination until the last.
    public void Go()
    {
        player.GoHint(Destination[i].x, Destination[i].y);
        i++;
    }
}
