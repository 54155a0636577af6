/*
 * A graph vertex at integer tile coordinates that holds its adjacent nodes. DistanceTo returns the
 * straight-line distance; for example, (0,0) to (3,4) gives 5.
 */
using System.Collections.Generic;
using UnityEngine;

public class Node
{
    public List<Node> neighbours;

    public int x;
    public int y;

    public Node()
    {
        neighbours = new List<Node>();
    }

    public float DistanceTo(Node n)
    {
        return Vector2.Distance(new Vector2(x,y), new Vector2(n.x, n.y));
    }
}
