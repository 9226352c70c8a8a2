/*
 * Exits the application through Application.Quit whenever QuitGame is called.
 */
using UnityEngine;

public class Quit : MonoBehaviour
{
    public void QuitGame()
    {
        Application.Quit();
    }
}
