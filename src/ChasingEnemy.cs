/*
 * Walks an enemy straight toward Enemy.target across the ground plane while the game is unpaused.
 * It falls under gravity in the air and rises at walking speed while inWater is set.
 */
using UnityEngine;

public class ChasingEnemy : MonoBehaviour
{
    public bool inWater;

    [SerializeField]
    private float speed = 2;
    [SerializeField]
    private float gravity = 15;
    private float verticalSpeed;
    private CharacterController controller;

    void Start()
    {
        controller = GetComponent<CharacterController>();
    }

    void Update()
    {
        if (Overlord.paused) return;
        Vector3 direction = Enemy.target.transform.position - transform.position;
        direction.y = 0;
        // Being grounded resets vertical speed. In the air it drops by 15 per second, so it
        // reaches −7.5 after half a second.
        verticalSpeed = controller.isGrounded ? 0 : verticalSpeed - gravity * Time.deltaTime;
        if (inWater)
        {
            verticalSpeed = speed;
        }
        controller.Move((direction.normalized * speed + Vector3.up * verticalSpeed) * Time.deltaTime);
    }
}
