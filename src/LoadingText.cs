using UnityEngine;
using TMPro;

public class LoadingText : MonoBehaviour
{
    private TMP_Text text;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<TMP_Text>();
        // Exposes this text through a static so Spawner can write loading messages.
        Spawner.loadingText = text;
    }
}
