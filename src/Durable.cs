/*
 * Component carrying a single public integer, bonusStrength, for other scripts.
 */
using UnityEngine;

public class Durable : MonoBehaviour
{
    public int bonusStrength;
}
