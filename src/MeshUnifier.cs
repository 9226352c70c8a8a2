using UnityEngine;

public class MeshUnifier : MonoBehaviour
{
    //The visible part of the block, copied into hands, drops and displays
    public GameObject meshRoot;
}
