/*
 * Nitro boost toggled by the "nitro" GUI switch. Set starts or stops child particle systems and
 * shows or hides their child objects along with the flag. FixedUpdate pushes the parent Rigidbody
 * forward while the flag is on.
 */
using UnityEngine;

public class Nitro : MonoBehaviour {

    public bool nitro = false;
    Rigidbody rigid;
    public float force = 10;
	// Use this for initialization
	void Awake () {
        // Effects start off before any GUI input arrives.
        Set(false);
        RegisterEvents();
    }

    public void RegisterEvents()
    {
        GameGUI.RegisterPAdd("nitro", changenitro);
    }
    void OnLevelWasLoaded(int level)
    {
        RegisterEvents();
    }

    void Start()
    {
        rigid = GetComponentInParent<Rigidbody>();
    }
	

    void FixedUpdate()
    {
        // Multiplying by mass in Force mode gives an acceleration of force * fixedDeltaTime * 75,
        // which is 15 for force 10 at a 0.02-second step.
        if(nitro)
        rigid.AddForce(rigid.transform.forward * force*rigid.mass*Time.fixedDeltaTime*75,ForceMode.Force);
    }

    void changenitro(object[] v)
    {
        Set((bool)v[0]);
    }

    public void Set(bool val)
    {
        foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
        {
            if (val)
                p.Play();
            else
                p.Stop();

            foreach (Transform t in p.transform)
                t.gameObject.SetActive(val);
        }
        nitro = val;
    }


}
