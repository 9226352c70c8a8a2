using UnityEngine;
using TMPro;

public class HealthText : MonoBehaviour
{
    public static Player player;
    private TMP_Text text;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<TMP_Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // Set by PlayerIdentifier; until then the text is left untouched.
        if(player != null)
            text.text = "Health: " + player.GetHealth().ToString();
    }
}
