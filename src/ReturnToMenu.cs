/*
 * Clears PlayerInventory's crafting state before loading scene index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReturnToMenu : MonoBehaviour
{
    public static void Return()
    {
        PlayerInventory.ClearCrafting();
        SceneManager.LoadScene(0);
    }
}
