// Stand-in for the Unity engine: scenes by build index, built by the host's builders.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

// Loads happen at the end of the frame; the old scene's objects are destroyed, statics stay.
public static class SceneManager
{
    public static List<Action> builders = new List<Action>();
    internal static int? pending;
    internal static AsyncOperation operation = new AsyncOperation();

    public static void LoadScene(int buildIndex) => pending = buildIndex;

    public static AsyncOperation LoadSceneAsync(int buildIndex)
    {
        LoadScene(buildIndex);
        return operation = new AsyncOperation();
    }
}
