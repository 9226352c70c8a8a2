/*
 * A projectile that flies along its forward direction at a fixed speed. On its first collision or
 * trigger contact it destroys itself, bombs any Block it hit and adds 5 to the score.
 */
using UnityEngine;

public class Meteor : MonoBehaviour
{
    [SerializeField]
    private float speed;

    private bool deleted;

    // Start is called before the first frame update
    void Start()
    {
        deleted = false;
    }

    // Update is called once per frame
    void Update()
    {
        GetComponent<Rigidbody>().velocity = transform.forward * speed;
    }

    private void OnCollisionEnter(Collision coll)
    {
        GameObject hitObj = coll.gameObject;
        Collide(hitObj);
    }

    private void OnTriggerEnter(Collider coll)
    {
        GameObject hitObj = coll.gameObject;
        Collide(hitObj);
    }

    private void Collide(GameObject hitObj)
    {
        // Destroy takes effect at the end of the frame, so this flag stops a second contact in the
        // same frame from bombing and scoring again.
        if (deleted) return;
        Destroy(gameObject);
        Block hitBlock = hitObj.GetComponentInParent<Block>();
        if(hitBlock != null)
        {
            // The bomb size grows by one for every 3 difficulty and is capped at 6. For example,
            // difficulty 0 gives 3 and difficulty 9 gives 6.
            TerroristManager.Bomb(hitBlock, Mathf.Min(3 + Overlord.difficulty / 3, 6));
        }
        ScoreManager.AddScore(5);
        deleted = true;
    }
}
