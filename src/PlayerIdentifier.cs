using UnityEngine;

public class PlayerIdentifier : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Publishes this player into the statics that other scripts read.
        Enemy.target = this.gameObject;
        HealthText.player = GetComponent<Player>();
        Overlord.player = this.GetComponent<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
