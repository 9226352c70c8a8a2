using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainSceneAsynchLoader : MonoBehaviour
{
    [SerializeField]
    private int buildIndex;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LoadScene());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Waits one frame per step until the scene finishes loading.
    /// </summary>
    IEnumerator LoadScene()
    {
        // With the default single mode, the new scene replaces this one when it activates.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(buildIndex);

        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
