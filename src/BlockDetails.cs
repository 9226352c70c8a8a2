using UnityEngine;

public class BlockDetails : MonoBehaviour
{
    //Extracters make this block every value * 10 seconds
    public float value;
    //What mining drops: "" for the block itself, "none" for nothing, else a block's name
    public string alternate = "";
}
