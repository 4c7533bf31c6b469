using UnityEngine;

/// <summary>
/// While enabled, the body gets lift along its up axis from its forward speed.
/// </summary>
public class Aircraft : MonoBehaviour
{
    public float lift = 0.1f;
    bool flying = false;
    Rigidbody rigid;

    void Start()
    {
        rigid = GetComponent<Rigidbody>();
    }

    public void EnableAircraft()
    {
        flying = true;
    }

    public void DisableAircraft()
    {
        flying = false;
    }

    void FixedUpdate()
    {
        if (flying)
            rigid.AddForce(transform.up * Vector3.Dot(rigid.velocity, transform.forward) * lift, ForceMode.Acceleration);
    }
}
