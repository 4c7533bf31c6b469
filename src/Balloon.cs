/*
 * Simulates a hot-air balloon. The GUI switches "thrust" and "air" turn the burner on or off and
 * set the cooling rate. Update moves heat and records altitude, which are shown back through the
 * registered text getters. FixedUpdate turns heat into lift, adds a wind vector chosen from
 * WindLevel by 100-unit altitude band, and applies righting, drift and player steering torque.
 */
using UnityEngine;

public class Balloon : MonoBehaviour
{

    Rigidbody rigidbody;
    public Transform firepar;
    public AnimationCurve heating;
    public float heat = 120;
    private float cooling = 0.05f;
    private ParticleSystem[] particles;
    private WindLevel level;
    private float altitude;

    void Awake()
    {
        RegisterEvents();
    }

    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
        // A child named "com" must exist; its local position becomes the centre of mass.
        rigidbody.centerOfMass = transform.Find("com").localPosition;
        particles = firepar.GetComponentsInChildren<ParticleSystem>();
        level = FindObjectOfType<WindLevel>();
    }
    bool heatit = false;

    public object GetHeat()
    {
        return ((int)heat) + "C";
    }
    public object GetAltitude()
    {
        return ((int)altitude) + "";
    }
    public void RegisterEvents()
    {
        GameGUI.RegisterP("thrust", thrust);
        GameGUI.RegisterPAdd("air", air);
        GameGUI.Register("heat", GetHeat);
        GameGUI.Register("altitude", GetAltitude);
    }

    void thrust(object[] v)
    {
        bool stat = (bool)v[0];
        heatit = stat;
        foreach (ParticleSystem p in particles)
        {
            if (stat)
                p.Play();
            else
                p.Stop();

            foreach (Transform t in p.transform)
                t.gameObject.SetActive(stat);
        }
    }
    void air(object[] v)
    {
        bool stat = (bool)v[0];
        if (stat)
        {
            cooling = 5;
        }
        else {
            cooling = 0.05f;
        }
    }
    void Update()
    {
        // The curve is sampled at (120 - heat) / 120, so heat 60 samples 0.5 and heat 120 samples
        // 0.
        if (heatit) heat += heating.Evaluate((120 - heat) / 120) * Time.deltaTime * 5;
        // Cooling stops at 20, so heat does not fall below that floor through cooling.
        if (heat > 20) heat -= Time.deltaTime * cooling;
        altitude = transform.position.y;
    }

    void FixedUpdate()
    {
        // Lift is zero at heat 20 on the ground and shrinks with height; for example, heat 70 at y
        // 1000 gives 50 * 0.12 - 1 = 5.
        float add = ((heat - 20) * 0.12f - transform.position.y * 0.001f);
        // An altitude of 350 picks band 3; any band past the end of levels uses the last entry.
        int ind = ((int)(altitude)) / 100;
        ind = Mathf.Clamp(ind, 0, level.levels.Length - 1);
        rigidbody.AddForce(Vector3.up * add + level.levels[ind], ForceMode.Acceleration);
        float max = 30;
        float mult = 5 * add;
        // Leans transform.up forward about the spin axis by an angle that grows with angular
        // speed; crossing the result with world up gives a torque that pulls it upright.
        var tiltedUp = Quaternion.AngleAxis(rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * max / mult, rigidbody.angularVelocity) * transform.up;
        var torque = Vector3.Cross(tiltedUp, Vector3.up);
        rigidbody.AddTorque(torque * mult * mult * 2 + Vector3.Cross(transform.forward, rigidbody.velocity) * 150 * Time.deltaTime);
        rigidbody.AddTorque(transform.up * CrossInput.horizontal * Time.deltaTime * rigidbody.mass * 60 + transform.right * CrossInput.GetAxis("Pitch") * rigidbody.mass * 10, ForceMode.Force);

    }
}
