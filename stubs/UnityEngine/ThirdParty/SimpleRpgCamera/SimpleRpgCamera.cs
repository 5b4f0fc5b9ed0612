// Stand-in for the Simple RPG Camera asset: keeps its target, distance and angles and places its camera behind the target each LateUpdate.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SimpleRpgCamera : MonoBehaviour
{
    public Transform target;
    public float distance = 10f;
    /// <summary>x: yaw around the vertical axis, y: pitch, in degrees.</summary>
    public Vector2 originRotation;
    public bool softTracking;
    public float softTrackingSpeed = 1f;
    public float softTrackingRadius;
    public bool IsInputDisabled;

    private Vector3 focus;
    private bool hasFocus;
    private float shakeTime;
    private float shakeMagnitude;

    private void LateUpdate()
    {
        Follow(Time.deltaTime, false);
    }

    /// <summary>Places the camera at once, without soft tracking.</summary>
    public void ManualUpdate()
    {
        Follow(0f, true);
    }

    public void Shake()
    {
        StartShake(0.3f, 0.3f);
    }

    public void ShakeMinor()
    {
        StartShake(0.2f, 0.1f);
    }

    public void ShakeSpellLarge()
    {
        StartShake(0.5f, 0.5f);
    }

    public void ShakeSpellSmall()
    {
        StartShake(0.3f, 0.2f);
    }

    private void StartShake(float time, float magnitude)
    {
        if (shakeTime <= 0f)
        {
            shakeMagnitude = 0f;
        }
        shakeTime = Mathf.Max(shakeTime, time);
        shakeMagnitude = Mathf.Max(shakeMagnitude, magnitude);
    }

    private void Follow(float deltaTime, bool snap)
    {
        if (target == null)
        {
            return;
        }

        Vector3 targetPosition = target.position;
        if (!hasFocus || snap || !softTracking)
        {
            focus = targetPosition;
            hasFocus = true;
        }
        else
        {
            Vector3 offset = targetPosition - focus;
            if (offset.magnitude > softTrackingRadius)
            {
                float t = softTrackingSpeed > 0f ? Mathf.Clamp01(deltaTime / softTrackingSpeed) : 1f;
                focus = focus + offset * t;
            }
        }

        Quaternion rotation = Quaternion.Euler(originRotation.y, originRotation.x, 0f);
        Vector3 position = focus - rotation * new Vector3(0f, 0f, distance);
        if (shakeTime > 0f)
        {
            shakeTime -= deltaTime;
            position += Random.insideUnitSphere * shakeMagnitude;
        }
        transform.rotation = rotation;
        transform.position = position;
    }
}
