using UnityEngine;

public class ScorePump : MonoBehaviour
{
    [SerializeField]
    private double sps; //Score Per Second

    private float delay;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        delay += Time.deltaTime;
        // Above 1, pays (int)sps once per second, so 2.7 pays 2.
        if (sps > 1)
        {
            if (delay > 1)
            {
                delay = 0;
                ScoreManager.AddScore((int)sps);
            }
        }
        else
        {
            // Otherwise pays one point every 1/sps seconds: 0.25 pays every 4 seconds, and 0 never
            // pays.
            if (delay > (1 / sps))
            {
                delay = 0;
                ScoreManager.AddScore(1);
            }
        }
    }
}
