/*
 * Moves the player through its CharacterController from the movement axes and the space key, with
 * gravity on land and slower swimming in water.
 */
using UnityEngine;

public class FirstPersonMovement : MonoBehaviour
{
    public bool inWater;

    [SerializeField]
    private float speed = 5;
    [SerializeField]
    private float jumpSpeed = 6;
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
        Vector3 move = (transform.right * Input.GetAxis("Horizontal") + transform.forward * Input.GetAxis("Vertical")) * speed;
        if (controller.isGrounded)
        {
            // Space on the ground sets an upward speed of 6, and gravity is taken off in the same
            // frame.
            verticalSpeed = Input.GetKey("space") ? jumpSpeed : 0;
        }
        verticalSpeed -= gravity * Time.deltaTime;
        if (inWater)
        {
            //Slower, sinking slowly, swimming up with space
            move /= 2;
            // With speed 5, space rises at 2.5, and otherwise the fall is capped at 2.5.
            verticalSpeed = Input.GetKey("space") ? speed / 2 : Mathf.Max(verticalSpeed, -speed / 2);
        }
        controller.Move((move + Vector3.up * verticalSpeed) * Time.deltaTime);
    }
}
