using UnityEngine;
using System.IO;

public class ScoreManager : MonoBehaviour
{
    //Caches score, handles saving and loading
    private static int score;
    private static string savePath;

    // Start is called before the first frame update
    void Start()
    {
        savePath = Application.persistentDataPath + "/score_data";
        if (!Overlord.OverwriteMode && File.Exists(savePath) && int.TryParse(File.ReadAllText(savePath), out int result))
        {
            score = result;
        }
        else
        {
            score = 0;
        }
        Save();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public static void AddScore(int number)
    {
        score += number;
        Save();
    }

    public static int GetScore()
    {
        return score;
    }

    private static void Save()
    {
        string write = score.ToString();
        File.WriteAllText(savePath, write);
    }
}
