/*
 * Each physics step, pushes the Rigidbody found on this object or a parent along that body's
 * forward axis, with an acceleration of force that ignores its mass.
 */
using UnityEngine;

public class ApplyForce : MonoBehaviour {
    Rigidbody rigid;
    public float force;
	// Use this for initialization
	void Start () {
        rigid = GetComponentInParent<Rigidbody>();
	}

    void FixedUpdate()
    {
        rigid.AddForce(rigid.transform.forward * force,ForceMode.Acceleration);

    }
	
	
}
