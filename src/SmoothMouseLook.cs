using UnityEngine;

/// <summary>
/// Turns the camera it is on by the one-finger drag, and faces each spawn location's angles.
/// </summary>
public class SmoothMouseLook : MonoBehaviour
{
    public float touchSensitivityX = 0.2f;
    public float touchSensitivityY = 0.2f;

    private float rotationX;
    private float rotationY;

    private void Start()
    {
        Messenger<Vector3>.AddListener("SetSpawnLocation", OnSetSpawnLocation);
    }

    private void OnDestroy()
    {
        Messenger<Vector3>.RemoveListener("SetSpawnLocation", OnSetSpawnLocation);
    }

    private void OnSetSpawnLocation(Vector3 angles)
    {
        rotationX = angles.y;
        // Pitch comes back in 0..360; above 180 it is an upward look.
        rotationY = angles.x > 180 ? 360 - angles.x : -angles.x;
        Turn(0, 0);
    }

    protected virtual void Update()
    {
        if (Input.touchCount > 0)
        {
            Vector2 delta = Input.GetTouch(0).deltaPosition;
            Turn(delta.x * touchSensitivityX, delta.y * touchSensitivityY);
        }
    }

    protected void Turn(float yaw, float pitch)
    {
        rotationX += yaw;
        rotationY += pitch;
        transform.rotation = Quaternion.Euler(-rotationY, rotationX, 0);
    }
}
