/*
 * Handles the player's block and item actions and serves as a static lookup for block prefabs and
 * the equipped item. Awake copies the inspector list into a static list, and Start records the
 * singleton, so static calls from other scripts depend on both having run. Unless the game is
 * paused, each frame picks the equipped slot from PlayerInventory and redraws it in the hand. Left
 * mouse then mines or attacks, right mouse places, and E invokes an interactable. All three
 * actions raycast 10 units forward against buildLayers and include trigger colliders.
 */
using UnityEngine;
using System.Collections.Generic;

public class Miner : MonoBehaviour
{
    /*
     * The goal of this script is to track the prefab
     * for each block, track held blocks, equip held
     * blocks, mine blocks, and place blocks.
     */
    
    //Block prefabs. Populated via inspector.
    private static List<GameObject> blocks;
    /// <summary>
    /// Filled in the inspector, then copied to the static list so that static lookups can reach it.
    /// </summary>
    public List<GameObject> instanceBlocks;

    /// <summary>
    /// The string "null", not a null reference, marks empty hands. The empty string set in Start is
    /// replaced on the first unpaused Update.
    /// </summary>
    private string equippedItem;
    private double itemCounter;
    [SerializeField]
    private float scrollSpeed = 2;
    /// <summary>
    /// A float, so small scroll steps add up before they reach the next slot.
    /// </summary>
    private float equippedValue = 1;
    [SerializeField]
    private GameObject equippedObjectViewer;
    private GameObject equippedObjectMeshes;
    [SerializeField]
    private LayerMask buildLayers;
    private PlayerInventory inventory;
    /// <summary>
    /// Counts up even while paused, because it grows before the pause check.
    /// </summary>
    private float timeSinceLastAttack = 0;

    //Singleton.
    private static Miner instance;

    public LayerMask handLayer;

    public void Start()
    {
        equippedItem = "";
        blocks = instanceBlocks;
        inventory = transform.root.gameObject.GetComponentInChildren<PlayerInventory>();
        instance = this;
    }

    private void Awake()
    {
        // Set in Awake so that other components calling GetBlock from their Start find the list.
        blocks = instanceBlocks;
    }

    //Given the name of a block, retrieve its prefab
    public static GameObject GetBlock(string name)
    {
        // Linear search by prefab name. The first match wins, and null is returned when nothing
        // matches.
        foreach (GameObject block in blocks)
        {
            if (block.name == name)
                return block;
        }
        return null;
    }

    private void Update()
    {
        timeSinceLastAttack += Time.deltaTime;
        if (Overlord.paused) return;
        //Item switching
        if (inventory.GetItemCount() == 0)
        {
            equippedItem = "null";
        } else
        {
            equippedValue += Input.GetAxisRaw("Mouse ScrollWheel") * scrollSpeed;
            // Wraps the selection: with 3 items, a value of 3.2 goes to 0 and -0.5 goes to 2.
            if (equippedValue >= inventory.GetItemCount())
            {
                equippedValue = 0;
            }
            if (equippedValue < 0)
            {
                equippedValue = inventory.GetItemCount() - 1;
            }

            // Keys 1 to 9 select slots 0 to 8 directly.
            if (Input.GetKeyDown("1")) equippedValue = 0;
            if (Input.GetKeyDown("2")) equippedValue = 1;
            if (Input.GetKeyDown("3")) equippedValue = 2;
            if (Input.GetKeyDown("4")) equippedValue = 3;
            if (Input.GetKeyDown("5")) equippedValue = 4;
            if (Input.GetKeyDown("6")) equippedValue = 5;
            if (Input.GetKeyDown("7")) equippedValue = 6;
            if (Input.GetKeyDown("8")) equippedValue = 7;
            if (Input.GetKeyDown("9")) equippedValue = 8;

            // The cast truncates, so 1.8 selects slot 1.
            equippedItem = inventory.GetItem((int)equippedValue);
        }
        // Runs every unpaused frame, destroying and rebuilding the hand mesh each time.
        SwitchEquippedItem();

        //Mining/Weapon usage
        if (Input.GetMouseButton(0))
        {
            Vector3 weaponStats;
            if(equippedItem == "null")
            {
                // Bare-hand stats: x is damage, passed to PlayerDamage, and z is the cooldown
                // checked against timeSinceLastAttack.
                weaponStats = new Vector3(1, 0, 0);
            } else
            {
                weaponStats = GetBlock(equippedItem).GetComponent<Weapon>().GetStats();
            }
            if (timeSinceLastAttack > weaponStats.z)
            {
                timeSinceLastAttack = 0;
                equippedObjectViewer.GetComponent<HeldObject>().Attack();
                if (Physics.Raycast(transform.position, transform.forward, out var hit, 10, buildLayers, QueryTriggerInteraction.Collide))
                {
                    Block block = hit.transform.gameObject.GetComponentInParent<Block>();
                    if (block != null)
                    {
                        // An empty alternate gives the block's own type, "none" gives nothing, and
                        // any other text gives that item instead.
                        string bAlt = block.GetComponentInChildren<BlockDetails>().alternate;
                        if (bAlt.Length > 0)
                        {
                            if (bAlt != "none") inventory.AddItem(bAlt);
                        }
                        else
                        {
                            inventory.AddItem(block.typeName);
                        }
                        block.Mine();
                    }else
                    {
                        // Enemies are checked only when the hit has no Block among its parents,
                        // and only on the hit object itself.
                        Enemy enemy = hit.transform.gameObject.GetComponent<Enemy>();
                        if(enemy != null)
                        {
                            Debug.Log("take that!");
                            enemy.PlayerDamage(weaponStats.x);
                        }
                    }
                }
            }
        }

        //Placing
        if (Input.GetMouseButtonDown(1)){
            if (equippedItem != "null")
            {
                if (Physics.Raycast(transform.position, transform.forward, out var hit, 10, buildLayers, QueryTriggerInteraction.Collide))
                {
                    Block block = hit.transform.gameObject.GetComponentInParent<Block>();
                    if (block != null)
                    {
                        Vector3 normal = hit.normal;
                        // The hit face's normal selects the neighbouring cell on that side.
                        Block adj = block.GetAdjacent(normal);
                        if(adj != null)
                        {
                            if (adj.IsCellClear())
                            {
                                // The item is removed before placement.
                                inventory.RemoveItem(equippedItem);
                                Quaternion rot = Quaternion.LookRotation(transform.position - adj.transform.position);
                                // Rounds the yaw to the nearest multiple of 90: 130 becomes 175/90
                                // = 1, giving 90, and 320 becomes 365/90 = 4, giving 360.
                                int eulerY = ((int)rot.eulerAngles.y + 45) / 90;
                                eulerY *= 90;
                                adj.Place(equippedItem, eulerY);
                            }
                        }
                        
                    }
                }
            }
        }

        if(Input.GetKeyDown("e"))
        {
            if (Physics.Raycast(transform.position, transform.forward, out var hit, 10, buildLayers, QueryTriggerInteraction.Collide))
            {
                // Searches the hit object and its children for an Interactable.
                var interactable = hit.transform.gameObject.GetComponentInChildren<Interactable>();
                if (interactable != null)
                {
                    interactable.Action.Invoke();
                }
            }
        }
    }

    //Hold the item in front of the player and redraw it in their hand
    private void SwitchEquippedItem()
    {
        if (equippedItem == "null")
        {
            equippedObjectViewer.gameObject.SetActive(false);
            return;
        }
        equippedObjectViewer.gameObject.SetActive(true);
        GameObject newItemMeshes = GetBlock(equippedItem).GetComponentInChildren<MeshUnifier>().meshRoot;
        Destroy(equippedObjectMeshes);
        equippedObjectMeshes = Instantiate(newItemMeshes, equippedObjectViewer.transform.position, equippedObjectViewer.transform.rotation);
        equippedObjectMeshes.transform.SetParent(equippedObjectViewer.transform);
        // The hand copy is a quarter of the prefab's scale.
        equippedObjectMeshes.transform.localScale /= 4;
        foreach(Transform thingy in equippedObjectMeshes.GetComponentsInChildren<Transform>())
        {
            // Moves the root and every child onto the "Hand" layer.
            thingy.gameObject.layer = LayerMask.NameToLayer("Hand");
        }
    }

    //Used for the hotbar to get the selected slot
    public int GetEquippedIndex()
    {
        // Truncates, matching the slot chosen in Update.
        return (int)equippedValue;
    }

    public static string GetEquippedItemName()
    {
        return instance.equippedItem;
    }
}
