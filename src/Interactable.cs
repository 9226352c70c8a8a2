using UnityEngine;
using UnityEngine.Events;

public class Interactable : MonoBehaviour
{
    //Invoked when the player presses E on this block
    public UnityEvent Action = new UnityEvent();
}
