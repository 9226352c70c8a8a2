/*
 * Counts items by name in two lists matched by index, with each name listed once. It also looks up
 * hotbar sprites by name. ClearCrafting empties both lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInventory : MonoBehaviour
{
    //Static so the items outlive scene loads
    private static List<string> items = new List<string>();
    private static List<int> counts = new List<int>();

    //Hotbar pictures, named after their blocks. Populated via inspector.
    [SerializeField]
    private Sprite[] blockPreviews;

    public int GetItemCount()
    {
        return items.Count;
    }

    public string GetItem(int index)
    {
        return items[index];
    }

    public void AddItem(string name)
    {
        int index = items.IndexOf(name);
        // A new name is added with count 1, and a name already held has its count raised.
        if (index < 0)
        {
            items.Add(name);
            counts.Add(1);
        }
        else
        {
            counts[index]++;
        }
    }

    public void RemoveItem(string name)
    {
        int index = items.IndexOf(name);
        counts[index]--;
        // At zero the name and its count are removed together. The name must be held, because
        // IndexOf gives −1 otherwise and counts[-1] throws.
        if (counts[index] <= 0)
        {
            items.RemoveAt(index);
            counts.RemoveAt(index);
        }
    }

    public Sprite GetBlockPreview(string name)
    {
        foreach (Sprite preview in blockPreviews)
        {
            if (preview.name == name)
                return preview;
        }
        // Null when no sprite has that name.
        return null;
    }

    public static void ClearCrafting()
    {
        items.Clear();
        counts.Clear();
    }
}
