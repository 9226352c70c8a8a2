/*
 * Holds the player's health and saves position, health and Overlord's raw time as JSON in
 * PlayerData.savedata. Start loads that file unless OverwriteMode is set. Update runs the periodic
 * save, loads scene 1 once health is zero or below, and sets health to -1 when the player falls
 * under minY. Damage saves at once, so a death reaches the file that GameStarter reads to hide the
 * continue button.
 */
using System.IO;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour, PeriodicSaver
{
    [SerializeField]
    private int health;
    private int maxHealth;

    public static string dataPath;
    private PlayerData data;

    [SerializeField]
    private int minY;

    [SerializeField]
    private HitEffect hitEffect;

    public int saveCount { get; set; }

    // Start is called before the first frame update
    void Start()
    {
        dataPath = Application.persistentDataPath + "/PlayerData.savedata";
        // The inspector health becomes the cap that Heal clamps to. It is read before Load, so
        // saved health does not change the cap.
        maxHealth = health;
        Load();
    }

    // Update is called once per frame
    void Update()
    {
        ((PeriodicSaver)this).TrySave();
        
        if(health <= 0)
        {
            SceneManager.LoadScene(1);
        }

        if(transform.position.y < minY)
        {
            // Falling below minY counts as death, and the health check loads scene 1 on the next
            // frame.
            health = -1;
        }
    }

    public void Damage(int damage)
    {
        health -= damage;
        hitEffect.Hit();
        Save();
    }

    public void Heal(int amount)
    {
        health += amount;
        if (health > maxHealth) health = maxHealth;
    }

    public int GetHealth()
    {
        return health;
    }

    public void Save()
    {
        data.position = transform.position;
        data.health = health;
        data.time = Overlord.GetRawTime();

        string json = JsonUtility.ToJson(data);

        File.WriteAllText(dataPath, json);
    }

    private void Load()
    {
        if (File.Exists(dataPath) && !Overlord.OverwriteMode)
        {
            string json = File.ReadAllText(dataPath);
            PlayerData allData = JsonUtility.FromJson<PlayerData>(json);
            // The CharacterController is disabled around the teleport because an enabled
            // controller can override a direct position change.
            GetComponent<CharacterController>().enabled = false;
            transform.position = allData.position;
            GetComponent<CharacterController>().enabled = true;
            health = allData.health;
            Overlord.SetRawTime(allData.time);
            // Later saves reuse the loaded object and overwrite only its three fields.
            data = allData;
        }
        else
        {
            data = new PlayerData();
        }
    }
}
