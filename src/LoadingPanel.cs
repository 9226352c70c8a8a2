/*
 * Holds the game paused behind a loading panel. Start hides the listed canvases and pauses
 * Overlord, and Begin reverses both and then hides the panel itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject[] rivalCanvases;
    
    // Start is called before the first frame update
    void Start()
    {
        foreach (var canvas in rivalCanvases)
        {
            canvas.SetActive(false);
        }
        Overlord.Pause();
    }

    public void Begin()
    {
        foreach (var canvas in rivalCanvases)
        {
            canvas.SetActive(true);
        }
        Overlord.Resume();
        gameObject.SetActive(false);
    }
}
