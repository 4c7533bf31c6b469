using UnityEngine;

[System.Serializable]
public struct Wheel
{
    public Transform transform;
    public WheelCollider collider;
    // The share of thrust this wheel gives in flight.
    public float force;
    public bool Steer;
    // The spin angle, in degrees.
    public float ang;
}
