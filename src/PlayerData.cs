/*
 * Plain data records for save files written with JsonUtility: dropped items, enemies, extracters,
 * the player and the world. DropData keeps items and positions as parallel lists that Add extends
 * together, so index i of each list describes one drop.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class DropData
{
    public int nextID;
    public List<string> items = new List<string>();
    public List<Vector3> positions = new List<Vector3>();

    public DropData()
    {
        items.Clear();
        positions.Clear();
        nextID = 0;
    }

    public void Add(string item, Vector3 position)
    {
        items.Add(item);
        positions.Add(position);
    }
}

[Serializable]
public class EnemyData
{
    public Vector3 position;
    public float health;
    public string type;
}

[Serializable]
public class ExtracterData
{
    public string itemGenerating;
    public float delay;
    public float spawnTime;
}

public class PlayerData
{
    public Vector3 position;
    public int health;
    public float time;
}

[Serializable]
public class WorldData
{
    public List<string> blocks = new List<string>();
    public List<EnemyData> enemies = new List<EnemyData>();
}
