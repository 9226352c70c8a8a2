/*
 * At night, spawns the first prefab in thingies every rate seconds. Each one starts at a random
 * point at height 50 over the world square and is aimed at a random point at -50.
 */
using UnityEngine;

public class StormSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject[] thingies;
    [SerializeField]
    private float rate;
    private float delay;
    public float worldScale;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // delay keeps growing during the day, so the first spawn comes on the first night frame.
        delay += Time.deltaTime;
        if (Overlord.IsNight() && delay > rate)
        {
            delay = 0;
            Vector3 startPosition = new Vector3(Random.Range(0, worldScale), 50, Random.Range(0, worldScale));
            // The target area reaches 2 units past each edge, so some meteors land just outside
            // the world square.
            Vector3 endPosition = new Vector3(Random.Range(-2, worldScale + 2), -50, Random.Range(-2, worldScale + 2));
            Instantiate(thingies[0], startPosition, Quaternion.LookRotation((endPosition - startPosition).normalized));
        }
    }
}
