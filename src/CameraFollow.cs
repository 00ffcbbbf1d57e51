using UnityEngine;

/// <summary>
/// Keeps the camera's x at the target's x plus the offset recorded through mOffset; y and z stay.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public static RecordOffset mOffset;

    private float mOffsetX;

    void Awake()
    {
        // Exposed statically so the player can record the offset without a reference to the camera.
        mOffset = RecordTargetOffset;
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        transform.position = new Vector3(target.position.x + mOffsetX, transform.position.y, transform.position.z);
    }

    private void RecordTargetOffset()
    {
        mOffsetX = transform.position.x - target.position.x;
    }

    // the passed delegate signature 
    public delegate void RecordOffset();
}
