using UnityEngine;

/// <summary>
/// The base vehicle: Update poses each wheel through UpdateWheel.
/// </summary>
public abstract class SimpleLand : MonoBehaviour
{
    public Rigidbody rigidbody;
    public Wheel[] wheels;
    // Motor torque per wheel at full throttle.
    public float Torque = 300;
    // Forward speed in km/h.
    public float speed;

    public virtual void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        for (int i = 0; i < wheels.Length; i++)
            UpdateWheel(ref wheels[i]);
    }

    public virtual void FixedUpdate()
    {
    }

    public abstract void UpdateWheel(ref Wheel w);
}
