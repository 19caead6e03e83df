/*
 * Places the camera from the player's pose. TargetPosition puts it along the player root's back
 * direction, at the body's distance from the axis plus distance, raised by height. TargetRotation
 * aims from that point at the body. ResetCameraPosition jumps straight there, and UpdateCamera
 * eases toward it on each call.
 */
using UnityEngine;

/// <summary>
/// Keeps the camera behind and above the player, outside the tower, facing the player's body.
/// </summary>
public class PlayerCamera : MonoBehaviour
{
    private static PlayerCamera instance;

    public float distance = 60f;
    public float height = 20f;
    public float smoothing = 5f;

    public static PlayerCamera Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(PlayerCamera)) as PlayerCamera;
            }
            return instance;
        }
    }

    public void ResetCameraPosition()
    {
        transform.position = TargetPosition();
        transform.rotation = TargetRotation();
    }

    public void UpdateCamera()
    {
        // The blend fraction is smoothing times the frame time, capped at 1. At 5 and a 60 fps
        // frame, about 0.083 of the remaining gap is closed; a frame of 0.2 s or longer snaps
        // straight to the target.
        float t = Mathf.Clamp01(smoothing * Time.deltaTime);
        transform.position = Vector3.Lerp(transform.position, TargetPosition(), t);
        transform.rotation = Quaternion.Slerp(transform.rotation, TargetRotation(), t);
    }

    Vector3 TargetPosition()
    {
        Transform player = PlayerController.instance.transform;
        Vector3 outward = player.rotation * Vector3.back;
        float radius = PlayerController.instance.body.localPosition.magnitude;
        return player.position + outward * (radius + distance) + Vector3.up * height;
    }

    Quaternion TargetRotation()
    {
        return Quaternion.LookRotation(PlayerController.instance.body.position - TargetPosition());
    }
}
