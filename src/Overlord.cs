/*
 * Keeps the shared world clock, pause flag and dropped items in static fields that other scripts
 * read. Start records the instance for IsNight, rebuilds the drop list from Drops.savedata unless
 * a new game began, and rewrites the file. Update advances the time, derives the day count and
 * hands nearby drops to the player's inventory.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Overlord : MonoBehaviour
{
    //True when a new game was started, false when continuing
    public static bool OverwriteMode;
    public static bool paused;
    //Days passed
    public static int difficulty;
    public static Player player;

    private static Overlord instance;
    //World time in seconds
    private static float time;

    [SerializeField]
    private float dayLength = 120;

    private static DropData drops;
    private static List<GameObject> dropObjects = new List<GameObject>();
    private static string dropPath;

    void Start()
    {
        instance = this;
        dropPath = Application.persistentDataPath + "/Drops.savedata";
        drops = new DropData();
        dropObjects.Clear();
        // A new game restarts the clock and skips saved drops, so the SaveDrops below writes an
        // empty list. Continuing keeps the static time as it stands.
        if (OverwriteMode)
        {
            time = 0;
        }
        else if (File.Exists(dropPath))
        {
            DropData saved = JsonUtility.FromJson<DropData>(File.ReadAllText(dropPath));
            for (int i = 0; i < saved.items.Count; i++)
            {
                // Drop adds each saved item back into the fresh drops and dropObjects, which keeps
                // their indices matched.
                Drop(saved.items[i], saved.positions[i]);
            }
        }
        SaveDrops();
    }

    void Update()
    {
        if (paused) return;
        if (Input.GetKeyDown("escape"))
        {
            ReturnToMenu.Return();
        }
        time += Time.deltaTime;
        // With dayLength 60, a time of 150 gives difficulty 2.
        difficulty = (int)(time / dayLength);

        //Hand drops the player walked up to over to their inventory
        for (int i = dropObjects.Count - 1; i >= 0; i--)
        {
            // The loop runs backwards so RemoveAt leaves unvisited indices in place. The three
            // lists lose the same entry together, so index i names the same drop in all of them.
            if (Vector3.Distance(dropObjects[i].transform.position, player.transform.position) <= 1.5f)
            {
                player.GetComponent<PlayerInventory>().AddItem(drops.items[i]);
                Destroy(dropObjects[i]);
                dropObjects.RemoveAt(i);
                drops.items.RemoveAt(i);
                drops.positions.RemoveAt(i);
                SaveDrops();
            }
        }
    }

    public static float GetRawTime()
    {
        return time;
    }

    public static void SetRawTime(float rawTime)
    {
        time = rawTime;
    }

    //The second half of each day
    public static bool IsNight()
    {
        // With a 60-second day, a time of 45 gives 45 ≥ 30, which is night.
        return time % instance.dayLength >= instance.dayLength / 2;
    }

    public static void Pause()
    {
        paused = true;
        MouseLook.active = false;
    }

    public static void Resume()
    {
        paused = false;
        MouseLook.active = true;
    }

    //Put a small copy of the item in the world for the player to pick up
    public static void Drop(string item, Vector3 position)
    {
        GameObject mesh = Miner.GetBlock(item).GetComponentInChildren<MeshUnifier>().meshRoot;
        GameObject drop = Instantiate(mesh, position, Quaternion.identity);
        // Drops are a quarter size, and the drop file is rewritten on every drop.
        drop.transform.localScale /= 4;
        dropObjects.Add(drop);
        drops.Add(item, position);
        SaveDrops();
    }

    private static void SaveDrops()
    {
        File.WriteAllText(dropPath, JsonUtility.ToJson(drops));
    }
}
