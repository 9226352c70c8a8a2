/*
 * Menu buttons that start the game, either continuing from saved data or with
 * Overlord.OverwriteMode set so existing saves are ignored. On start it hides the continue button
 * when the saved player health is zero or below.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

public class GameStarter : MonoBehaviour
{
    //Build index of the loading screen
    [SerializeField]
    private int sceneIndex;
    [SerializeField]
    private GameObject continueButton;

    //Called when the player clicks continue. Should simply load the game.
    public void LoadLoadingScene()
    {
        // Clearing OverwriteMode lets Player.Load and ScoreManager read the existing save files.
        Overlord.OverwriteMode = false;
        SceneManager.LoadScene(sceneIndex);
    }

    public void LoadLoadingSceneAndReset()
    {
        // With OverwriteMode true, Player.Load and ScoreManager ignore existing save files and
        // start fresh.
        Overlord.OverwriteMode = true;
        SceneManager.LoadScene(sceneIndex);
    }

    public void LoadRegularScene(int buildIndex)
    {
        SceneManager.LoadScene(buildIndex);
    }

    private void Start()
    {
        if (continueButton != null)
        {
            string savePath = Application.persistentDataPath + "/PlayerData.savedata";
            // A save with health at or below zero cannot be continued. When no file exists, the
            // button stays visible.
            if (File.Exists(savePath) && JsonUtility.FromJson<PlayerData>(File.ReadAllText(savePath)).health <= 0)
            {
                continueButton.SetActive(false);
            }
        }
    }
}
