using UnityEngine;

public class Weapon : MonoBehaviour
{
    //x: damage, z: seconds between attacks
    [SerializeField]
    private Vector3 stats = new Vector3(1, 0, .25f);

    /// <summary>
    /// Vector3 is a struct, so callers get a copy of stats.
    /// </summary>
    public Vector3 GetStats()
    {
        return stats;
    }
}
