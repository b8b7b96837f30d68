using UnityEngine;

/// <summary>
/// The Castle camera's look: the one-finger drag as in the Village, plus mouse movement.
/// </summary>
public class CastleSmoothMouseLook : SmoothMouseLook
{
    public float sensitivityX = 2f;
    public float sensitivityY = 2f;

    protected override void Update()
    {
        base.Update();
        Turn(Input.GetAxis("Mouse X") * sensitivityX, Input.GetAxis("Mouse Y") * sensitivityY);
    }
}
