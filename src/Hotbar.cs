/*
 * Shows a five-cell strip of block previews centered on the miner's equipped inventory index, with
 * two cells on either side. Each frame it reads the index from the Miner in the player's children,
 * then gets the block name and preview sprite from PlayerInventory. Cells whose index falls
 * outside 0 to count-1 are disabled, and every cell hides when the inventory is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hotbar : MonoBehaviour
{
    [SerializeField]
    private Image centerCell;
    [SerializeField]
    private Image plus1;
    [SerializeField]
    private Image plus2;
    [SerializeField]
    private Image minus1;
    [SerializeField]
    private Image minus2;

    [SerializeField]
    private GameObject player;
    private PlayerInventory inventory;
    private Miner miner;
    
    // Start is called before the first frame update
    void Start()
    {
        // Update uses both references every frame, so the player must carry a Miner in its
        // children and a PlayerInventory on itself.
        miner = player.GetComponentInChildren<Miner>();
        inventory = player.GetComponent<PlayerInventory>();
    }

    // Update is called once per frame
    void Update()
    {
        if (inventory.GetItemCount() > 0)
        {
            centerCell.enabled = true;
            int index = miner.GetEquippedIndex();
            string blockName = inventory.GetItem(index);
            Sprite preview = inventory.GetBlockPreview(blockName);
            centerCell.sprite = preview;
        } else
        {
            centerCell.enabled = false;
        }


        if (inventory.GetItemCount() > 0)
        {
            // Example: with equipped index 1 and 4 items, minus1 shows item 0 and plus1 and plus2
            // show items 2 and 3, while minus2 (index -1) hides.
            int minus1Index = miner.GetEquippedIndex() - 1;
            if (minus1Index >= 0)
            {
                minus1.enabled = true;
                string blockName = inventory.GetItem(minus1Index);
                Sprite preview = inventory.GetBlockPreview(blockName);
                minus1.sprite = preview;
            } else
            {
                minus1.enabled = false;
            }

            int minus2Index = miner.GetEquippedIndex() - 2;
            if (minus2Index >= 0)
            {
                minus2.enabled = true;
                string blockName = inventory.GetItem(minus2Index);
                Sprite preview = inventory.GetBlockPreview(blockName);
                minus2.sprite = preview;
            }
            else
            {
                minus2.enabled = false;
            }

            int plus1Index = miner.GetEquippedIndex() + 1;
            // The upper bound is the live item count, so cells past the last item hide as the
            // inventory shrinks.
            if (plus1Index < inventory.GetItemCount())
            {
                plus1.enabled = true;
                string blockName = inventory.GetItem(plus1Index);
                Sprite preview = inventory.GetBlockPreview(blockName);
                plus1.sprite = preview;
            }
            else
            {
                plus1.enabled = false;
            }

            int plus2Index = miner.GetEquippedIndex() + 2;
            if (plus2Index < inventory.GetItemCount())
            {
                plus2.enabled = true;
                string blockName = inventory.GetItem(plus2Index);
                Sprite preview = inventory.GetBlockPreview(blockName);
                plus2.sprite = preview;
            }
            else
            {
                plus2.enabled = false;
            }
        } else
        {
            // With an empty inventory, all five cells are hidden, the center one included.
            minus1.enabled = false;
            minus2.enabled = false;
            plus1.enabled = false;
            plus2.enabled = false;

            centerCell.enabled = false;
        }
    }
}
