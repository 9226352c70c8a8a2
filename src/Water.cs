using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Water : MonoBehaviour
{
    private static List<Water> blocks = new List<Water>();

    [SerializeField]
    private float density;

    private FirstPersonMovement person;

    public bool isExposed = true;

    private void Start()
    {
        blocks.Add(this);
        StartCoroutine(WaterSpreadRoutine());
    }

    private IEnumerator WaterSpreadRoutine()
    {
        while(true) { 
            yield return new WaitForSeconds(Random.Range(.25f, 1f));
            WaterTick();
        }
    }

    private void OnDestroy()
    {
        blocks.Remove(this);
    }

    private void OnTriggerStay(Collider coll)
    {
        person = coll.gameObject.GetComponent<FirstPersonMovement>();
        if(person != null)
        {
            person.inWater = true;
        }
        Rigidbody hybrid = coll.gameObject.GetComponent<Rigidbody>();
        if(hybrid != null)
        {
            if (hybrid.velocity.y < density)
            {
                hybrid.AddForce(new Vector3(0, density * 15, 0));
            }
        }
        ChasingEnemy enemy = coll.gameObject.GetComponent<ChasingEnemy>();
        if (enemy != null)
        {
            enemy.inWater = true;
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        person = coll.gameObject.GetComponent<FirstPersonMovement>();
        if (person != null)
        {
            person.inWater = false;
        }
        ChasingEnemy enemy = coll.gameObject.GetComponent<ChasingEnemy>();
        if (enemy != null)
        {
            enemy.inWater = false;
        }
    }

    private void OnDisable()
    {
        if(person != null)
        {
            person.inWater = false;
        }
    }

    private void WaterTick()
    {
        //How do we do this? Run a function
        //that checks adjacenies that are inactive. 
        //We then grab their Water scripts, set them
        //'isExposed' to true. Activate them. Then we disable ourselves
        //And we repeat.
        if (!isExposed) return;
        Block block = GetComponentInParent<Block>();
        if (block == null) return;

        //Check all adjacents starting in priority (down)
        //returning if we start any water
        //We do so using the logic decribed above.
        Vector3[] checkOrder = new Vector3[]
        {
            new Vector3(0,0,1),
            new Vector3(1,0,0),
            new Vector3(0,0,-1),
            new Vector3(-1,0,0),
            new Vector3(0,-1,0)
        };

        for(int i = checkOrder.Length-1; i >= 0; i--)
        {
            Vector3 check = checkOrder[i];
            Block adj = block.GetAdjacent(check);
            //If nothing beneath, place a full block.
            if (adj != null && !adj.gameObject.activeSelf)
            {
                //Spread out waterfalls
                if(check.y == -1)
                {
                    adj.Place("water");
                }
                else if (block.typeName != "small water")
                {
                    //Under, spread out waterfalls
                    Block blockUnder = block.GetAdjacent(new Vector3(0,-1,0));
                    Block underAdj = adj.GetAdjacent(new Vector3(0, -1, 0));
                    if (blockUnder != null && blockUnder.typeName != "water" 
                        && blockUnder.typeName != "small water" && blockUnder.gameObject.activeSelf)
                    {
                        adj.Place("small water", 90 * i);
                    } else if (underAdj != null && underAdj.gameObject.activeSelf && underAdj.typeName != "small water")
                    {
                        adj.Place("small water", 90 * i);
                    }
                }
                return;
            }
            //If there's a non-full square, the big one 
            //didn't come from waterfall, and they're not facing
            //each other, fill it up.
            if(adj != null && adj.typeName == "small water" && block.typeName != "small water")
            {
                if(adj.transform.rotation.eulerAngles.y != 90 * i)
                {
                    adj.Place("water");
                    return;
                }
            }
            //If there's nothing under, and we're a small water, it's -definitely-
            //supposed to become a big boy.
            if(check.y == -1 && adj != null && block.typeName == "small water" && adj.typeName == "small water")
            {
                adj.Place("water");
                return;
            }
        }
        isExposed = false;
    }
}
