/*
 * Rotates the transform from mouse input while the static active flag is set, turning yaw only,
 * pitch only or both depending on axes. It locks the cursor while active and unlocks it otherwise.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour {
	public enum RotationAxes {
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
	public RotationAxes axes = RotationAxes.MouseXAndY;
	/// <summary>
	/// Static, so one assignment switches look control for all instances at once.
	/// </summary>
	public static bool active = true;

	public float sensitivityHor = 9.0f;
	public float sensitivityVert = 9.0f;

	public float minimumVart = -90f;
	public float maximumVert = 90f;

	private float _rotationX = 0;

	private void Start()
	{
		// Start overwrites any inspector values for the pitch limits with -90 and 90.
		minimumVart = -90f;
        maximumVert = 90f;
    }

    private void Update () {
        if (active)
        {
            Cursor.lockState = CursorLockMode.Locked;

            if (axes == RotationAxes.MouseX)
            {
                transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityHor, 0);
            }
            else if (axes == RotationAxes.MouseY)
            {
                // Pitch is accumulated in _rotationX rather than read back from localEulerAngles.
                // localEulerAngles reports 0 to 360, which would defeat the clamp for negative
                // angles.
                _rotationX -= Input.GetAxis("Mouse Y") * sensitivityVert;
                _rotationX = Mathf.Clamp(_rotationX, minimumVart, maximumVert);

                float rotationY = transform.localEulerAngles.y;

                // Z is forced to 0 so no roll can build up.
                transform.localEulerAngles = new Vector3(_rotationX, rotationY, 0);
            }
            else
            {
                _rotationX -= Input.GetAxis("Mouse Y") * sensitivityVert;
                _rotationX = Mathf.Clamp(_rotationX, minimumVart, maximumVert);

                float delta = Input.GetAxis("Mouse X") * sensitivityHor;
                // Yaw is taken from the current angle plus the delta, so only pitch needs its own
                // accumulator.
                float rotationY = transform.localEulerAngles.y + delta;

                transform.localEulerAngles = new Vector3(_rotationX, rotationY, 0);
            }
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
        }
    }
}
