/*
 * Mines every active cell whose offset from the center lies inside a sphere, checking each offset
 * of the surrounding cube. With radius 1, 27 offsets are tried and the 20 beyond distance 1 are
 * skipped, leaving the center and its six neighbours.
 */
using UnityEngine;

public static class TerroristManager
{
    //Mine every filled cell within radius of the center
    public static void Bomb(Block center, int radius)
    {
        for (int x = -radius; x <= radius; x++)
        {
            for (int y = -radius; y <= radius; y++)
            {
                for (int z = -radius; z <= radius; z++)
                {
                    Vector3 offset = new Vector3(x, y, z);
                    Block block = center.GetAdjacent(offset);
                    if (offset.magnitude <= radius && block != null && block.gameObject.activeSelf)
                    {
                        block.Mine();
                    }
                }
            }
        }
    }
}
