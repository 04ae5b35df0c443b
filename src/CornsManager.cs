/*
 * Turns a level into a random corn amount: level 5 gives 50, so Random.Range(40, 60) returns 40 to
 * 59.
 */
using UnityEngine;

public class CornsManager
{
    private const int CORNS_PER_LEVEL = 10;

    public CornsManager()
    {
        
    }

    public static int LevelToCorns(int heroID, int level)
    {
        int v = level * CORNS_PER_LEVEL;
        int min = (int)(v * 0.8f);
        int max = (int)(v * 1.2f);

        return Random.Range(min, max);
    }
}
