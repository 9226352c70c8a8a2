using UnityEngine;

public class HeldObject : MonoBehaviour
{
    [SerializeField]
    private float swingAngle = 40;
    private float tilt;

    void Update()
    {
        tilt = Mathf.Lerp(tilt, 0, 10 * Time.deltaTime);
        transform.localEulerAngles = new Vector3(tilt, 0, 0);
    }

    //Swing the held item down, it eases back in Update
    public void Attack()
    {
        tilt = swingAngle;
    }
}
