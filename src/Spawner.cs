/*
 * Builds the block grid over several frames and fills it from World.savedata or, for a new game,
 * from the layer list. It then places enemies and saves the grid and enemies every 100 frames. The
 * grid is static, so other scripts reach cells through GetBlock.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using TMPro;

public class Spawner : MonoBehaviour, PeriodicSaver
{
    public static TMP_Text loadingText;
    private static Block[,,] cells;

    //An inactive cell holding a Block. Populated via inspector.
    [SerializeField]
    private GameObject cell;
    //Block names of the ground, bottom layer first
    [SerializeField]
    private string[] layers;
    [SerializeField]
    private int worldScale;
    [SerializeField]
    private int height;
    [SerializeField]
    private GameObject[] enemyPrefabs;

    private List<Enemy> enemies = new List<Enemy>();
    private string dataPath;
    private bool loaded;

    public int saveCount { get; set; }

    void Start()
    {
        dataPath = Application.persistentDataPath + "/World.savedata";
        StartCoroutine(Build());
    }

    void Update()
    {
        // Saving waits for Build to set loaded, so a half-built grid is never written.
        if (loaded) ((PeriodicSaver)this).TrySave();
    }

    private IEnumerator Build()
    {
        //Let the loading text register first
        yield return null;
        WorldData data = null;
        // A new game ignores any saved world.
        if (File.Exists(dataPath) && !Overlord.OverwriteMode)
        {
            data = JsonUtility.FromJson<WorldData>(File.ReadAllText(dataPath));
        }
        cells = new Block[worldScale, height, worldScale];
        int index = 0;
        for (int x = 0; x < worldScale; x++)
        {
            for (int y = 0; y < height; y++)
            {
                for (int z = 0; z < worldScale; z++)
                {
                    Block block = Instantiate(cell, new Vector3(x, y, z), Quaternion.identity).GetComponent<Block>();
                    cells[x, y, z] = block;
                    // Saved names are read in loop order, x then y then z, which is the same order
                    // Save's foreach walks the array. Without a save, a cell with y below
                    // layers.Length gets that layer and higher cells start empty.
                    string type = data != null ? data.blocks[index++] : y < layers.Length ? layers[y] : "";
                    if (type.Length > 0) block.Place(type);
                    else block.Mine();
                }
            }
            // One frame passes per x slice, so with worldScale 10 the text climbs 10% per slice.
            loadingText.text = "Loading " + (x + 1) * 100 / worldScale + "%";
            yield return null;
        }

        if (data != null)
        {
            foreach (EnemyData enemy in data.enemies)
            {
                // Each saved enemy gets the prefab whose name matches its saved type, and its
                // saved health is restored.
                AddEnemy(System.Array.Find(enemyPrefabs, prefab => prefab.name == enemy.type), enemy.position).health = enemy.health;
            }
        }
        else
        {
            foreach (GameObject prefab in enemyPrefabs)
            {
                // Random.Range with ints excludes the top value, so x and z fall in 0 to
                // worldScale − 1.
                AddEnemy(prefab, new Vector3(Random.Range(0, worldScale), height, Random.Range(0, worldScale)));
            }
        }
        loaded = true;
    }

    private Enemy AddEnemy(GameObject prefab, Vector3 position)
    {
        Enemy enemy = Instantiate(prefab, position, Quaternion.identity).GetComponent<Enemy>();
        enemies.Add(enemy);
        return enemy;
    }

    //The cell at a position, null outside the world
    public static Block GetBlock(Vector3 position)
    {
        // Rounds to the nearest cell: (2.4, 4.6, −0.3) is cell (2, 5, 0), while an x of −0.6
        // rounds to −1 and returns null.
        int x = Mathf.RoundToInt(position.x), y = Mathf.RoundToInt(position.y), z = Mathf.RoundToInt(position.z);
        if (cells == null || x < 0 || y < 0 || z < 0 || x >= cells.GetLength(0) || y >= cells.GetLength(1) || z >= cells.GetLength(2))
        {
            return null;
        }
        return cells[x, y, z];
    }

    public void Save()
    {
        WorldData data = new WorldData();
        foreach (Block block in cells)
        {
            data.blocks.Add(block.typeName);
        }
        foreach (Enemy enemy in enemies)
        {
            // Destroyed enemies compare equal to null and are skipped.
            if (enemy != null)
            {
                // Clone names lose "(Clone)" so the type matches a prefab name on load.
                data.enemies.Add(new EnemyData { position = enemy.transform.position, health = enemy.health, type = enemy.gameObject.name.Replace("(Clone)", "") });
            }
        }
        File.WriteAllText(dataPath, JsonUtility.ToJson(data));
    }
}
