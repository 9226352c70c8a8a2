using UnityEngine;

public class Block : MonoBehaviour
{
    //One cell of the world grid. Inactive when empty.
    public string typeName;
    private GameObject content;

    //Fill the cell with a copy of the named block, turned about y
    public void Place(string name, int rotation = 0)
    {
        Destroy(content);
        content = Instantiate(Miner.GetBlock(name), transform.position, Quaternion.identity);
        content.transform.SetParent(transform);
        transform.rotation = Quaternion.Euler(0, rotation, 0);
        typeName = name;
        gameObject.SetActive(true);
    }

    public void Mine()
    {
        Destroy(content);
        typeName = "";
        gameObject.SetActive(false);
    }

    public Block GetAdjacent(Vector3 direction)
    {
        return Spawner.GetBlock(transform.position + direction);
    }

    //Empty, and no player or enemy standing in it
    public bool IsCellClear()
    {
        if (gameObject.activeSelf) return false;
        foreach (Collider body in Physics.OverlapBox(transform.position, new Vector3(.5f, .5f, .5f)))
        {
            if (body is CharacterController) return false;
        }
        return true;
    }
}
