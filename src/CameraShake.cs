using UnityEngine;

/// <summary>
/// Shakes the camera it sits on by the last amount given, easing off.
/// </summary>
public class CameraShake : MonoBehaviour
{
    static float amount;
    Vector3 origin;

    void Start()
    {
        origin = transform.localPosition;
    }

    public static void Shake(float amount)
    {
        CameraShake.amount = amount;
    }

    void Update()
    {
        transform.localPosition = origin + Random.insideUnitSphere * amount;
        amount -= amount * Time.deltaTime * 5;
    }
}
