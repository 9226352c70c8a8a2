/*
 * Turns a chosen block into a timed generator that drops copies of it, with its state saved in a
 * file for each instance. SetItem takes the player's equipped item name and derives a spawn
 * interval from that block's value. Each frame, Update adds elapsed time and, once it passes
 * spawnTime, drops one item above the object and adds one point of score. An indicator bar grows
 * with progress. Start builds the file key from the position and calls Load, which sets dataPath;
 * Save, which runs every frame, writes to that path.
 */
using UnityEngine;
using System.IO;

public class Extracter : MonoBehaviour
{
    private GameObject generating;
    public string itemGenerating;
    public float delay;
    public float spawnTime;

    [SerializeField]
    private GameObject indicator;
    private Vector3 indicatorPosition;
    private float indicatorY;

    private string keyCode;
    private string dataPath;
    private ExtracterData data;

    [SerializeField]
    private GameObject dispLoc;
    private GameObject dispMesh;

    // Start is called before the first frame update
    void Start()
    {
        data = new ExtracterData();
        delay = 0;
        itemGenerating = "empty";
        indicatorPosition = indicator.transform.position;
        indicatorY = indicator.transform.localScale.y;
        // Truncated coordinates are joined with no separator, so a position of (1.7, 2.2, 3.9)
        // gives "EXTR_123".
        keyCode = "EXTR_" + (int)transform.position.x + (int)transform.position.y + (int)transform.position.z;
        // The folder must exist before Load and Save touch files inside it.
        Directory.CreateDirectory(Application.persistentDataPath + "/Extracters");
        Load();
        UpdateDisp();
    }

    // Update is called once per frame
    void Update()
    {
        if (itemGenerating != "empty")
        {
            delay += Time.deltaTime;
            if (delay > spawnTime)
            {
                delay = 0;
                Overlord.Drop(itemGenerating, transform.position + new Vector3(0, 1, 0));
                ScoreManager.AddScore(1);
            }
            // The bar's height is the fraction of the interval that has passed: with delay 5 and
            // spawnTime 10 it is half of indicatorY.
            indicator.transform.localScale = new Vector3(indicator.transform.localScale.x, 
                indicatorY * delay / spawnTime, indicator.transform.localScale.z);
            // Moves the bar along its up axis by half the missing height, so its bottom edge stays
            // where it started while it grows.
            indicator.transform.position = indicatorPosition + indicator.transform.up * (-indicatorY / 2 + indicator.transform.localScale.y / 2);
        }
        // Runs every frame, so the saved delay follows progress even when nothing is generating.
        Save();
    }

    public void SetItem()
    {
        if (Miner.GetEquippedItemName() == "null") return;
        itemGenerating = Miner.GetEquippedItemName();
        generating = Miner.GetBlock(itemGenerating);
        // The interval is ten times the block's value, so a value of 3 gives one drop every 30
        // seconds.
        spawnTime = generating.GetComponentInChildren<BlockDetails>().value * 10;
        UpdateDisp();
    }

    private void Load()
    {
        dataPath = Application.persistentDataPath + "/Extracters/" + keyCode;
        // In overwrite mode the file is ignored, so the defaults from Start stay and the next Save
        // replaces it.
        if (File.Exists(dataPath) && !Overlord.OverwriteMode)
        {
            string json = File.ReadAllText(dataPath);
            data = JsonUtility.FromJson<ExtracterData>(json);
            itemGenerating = data.itemGenerating;
            delay = data.delay;
            spawnTime = data.spawnTime;
        }
    }

    private void Save()
    {
        data.itemGenerating = itemGenerating;
        data.delay = delay;
        data.spawnTime = spawnTime;

        string json = JsonUtility.ToJson(data);

        File.WriteAllText(dataPath, json);
    }

    private void UpdateDisp()
    {
        // Leaves the display unchanged when no prefab has this name.
        var block = Miner.GetBlock(itemGenerating);
        if(block == null)
        {
            return;
        }
        var mesh = block.GetComponentInChildren<MeshUnifier>().meshRoot;
        Destroy(dispMesh);
        dispMesh = Instantiate(mesh, dispLoc.transform.position, Quaternion.identity);
        // Shrinks the shown mesh to a fifth of the prefab's scale.
        dispMesh.transform.localScale /= 5;
        dispMesh.transform.SetParent(dispLoc.transform);
    }
}
