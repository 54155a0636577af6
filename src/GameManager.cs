using UnityEngine;

/// <summary>
/// Counts the level's won and lost runs and puts the level back as it started after a lost one.
/// </summary>
public class GameManager : MonoBehaviour
{
    public int ID;
    public int successCounter;
    public int failCounter;

    public void Restart()
    {
        // The board first: it puts the boat back on the start tile, which the boat's reset reads.
        FindObjectOfType<TileMap>().Inisiation();
        FindObjectOfType<Player>().Inisiation();
        FindObjectOfType<Movement>().Inisiation();
        Enemies enemies = FindObjectOfType<Enemies>();
        if (enemies != null)
        {
            enemies.Inisiation();
        }
    }
}
