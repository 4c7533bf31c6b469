/*
 * Car that can switch to flight. The GUI switch "setwings" sets a target wheel tilt and starts a
 * timed change with gear and charge sounds, which Update eases in and ends. In flight or during a
 * change, FixedUpdate damps sideways slide and each wheel pushes along its own right axis scaled
 * by throttle. UpdateWheel then tilts the wheels to level the body in pitch and roll. Saved paint
 * colours are applied to child CarPaint parts in Awake when savecolor is set.
 */
using UnityEngine;
using System;

public class FlyingCar : SimpleLand
{

    private int gear = 1;

    private float wheelangle;
    private float twheelangle;
    private float wheelvel;
    public float angle = 45;
    bool changing = false;
    bool ggg = true;
    bool flying = false;
    Vector3 angular;
    Vector3 localVelocity;
    float throttle;
    float pitchInput = 0;
    public AudioSource gears;
    public AudioSource charge;
    public bool savecolor ;

    // Use this for initialization
    public override void Awake()
    {

        base.Awake();
        RegisterEvents();
        // Paint is only applied when saving is on and a "Color" spec has been stored.
        if (savecolor && GameData.GetCarSpec("Color", string.Empty) != string.Empty)
        {
           
               foreach(CarPaint cp in GetComponentsInChildren<CarPaint>())
            {
                      if (!GameData.GetCarSpec("Color", "-1").Equals("-1"))
                        cp.SetColor(new object[] { Utility.Parsecolor(new Color(), GameData.GetCarSpec("Color", "0,0.7,0.4")) });
                    // The second colour is only applied to parts with ikirenk set and when a
                    // "Color2" spec exists.
                    if (cp.ikirenk)
                      if (!GameData.GetCarSpec("Color2", "-1").Equals("-1"))
                        cp.SetColor2(new object[] { Utility.Parsecolor(new Color(), GameData.GetCarSpec("Color2", "0,0.7,0.4")) });
                
            }

            
        }

    }
    void reversegear(object[] v)
    {
        bool d = (bool)v[0];
        // FixedUpdate reassigns gear from the sign of the throttle each step, so this value lasts
        // only until the next physics step.
        this.gear = d ? -1 : 1;

    }

    void setwings(object[] v)
    {
        bool d = (bool)v[0];
        if (d)
            twheelangle = angle;
        else
            twheelangle = 0;
        flying = d;
        changing = true;

        if (gears)
        {
            gears.Play();
            // Starts silent; Update raises the volume with the wheels' turning speed.
            gears.volume = 0;
        }
        if(flying)
        if (charge)
        {
            charge.Play();
        }
    }


    public void RegisterEvents()
    {
        GameGUI.RegisterPAdd("setwings", setwings);
        // Each registration, including after a level load, also resets the car to ground mode and
        // starts a wheel change.
        setwings(new object[] { false });
        GameGUI.RegisterPAdd("reversegear", reversegear);
    }
    void OnLevelWasLoaded(int level)
    {
        RegisterEvents();
    }

    public override void Start()
    {
        base.Start();
    }
    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        if (charge)
            if (charge.isPlaying)
                charge.pitch = 0.7f + speed/250;
        if (changing)
        {
            
            // The change ends once the eased turn speed drops below 0.1 degrees per second.
            wheelangle = Mathf.SmoothDamp(wheelangle, twheelangle, ref wheelvel, 1);
            float absw = Mathf.Abs(wheelvel);
            if (gears)
            {
                gears.volume = absw*0.1f;
            }
            if (absw<0.1f)
            {
                changing = false;
                if (gears)
                    gears.Stop();
                Debug.Log("done");

                if (!flying)
                if(charge)
                    charge.Stop();
            }

        }
        pitchInput = CrossInput.GetAxis("Pitch");

    }
    public override void FixedUpdate()
    {
        Vector3 fwd = transform.forward;
        fwd.y = 0;
        // Speed along the horizontal heading, times 3.6 (metres per second to kilometres per
        // hour); 20 m/s gives 72, which shakes the camera.
        speed = Vector3.Dot(rigidbody.velocity, fwd.normalized)*3.6f;
        if (speed > 50)
        {

            CameraShake.Shake(0.05f);
        }
        float vertical = CrossInput.vertical;
        if (flying)
        {
            // Flight throttle is 0.2 plus the stick, plus 0.9 when sinking without a down input;
            // stick 0 while falling gives 1.1, clamped to 1 below.
            throttle = 0.2f;

            
            throttle += vertical;
            if (vertical >= 0)
            {
                if (rigidbody.velocity.y < 0)
                    throttle += 0.9f;
            }
        }
        else
        {


                throttle = vertical;


        }
        // Reverse thrust is limited to -0.3.
        throttle = Mathf.Clamp(throttle, -0.3f, 1);


        // Mathf.Sign returns 1 for zero, so zero throttle counts as forward gear.
        gear = (int)Mathf.Sign(throttle);
        if (flying||changing)
        {
            angular = transform.InverseTransformVector(rigidbody.angularVelocity);
            localVelocity = transform.InverseTransformVector(rigidbody.velocity);
            float drag = 0.5f;
            // Removes half of the sideways velocity per second as an acceleration, before the
            // velocity is normalised for UpdateWheel.
            rigidbody.AddForce(transform.right * ((-localVelocity.x) * drag), ForceMode.Acceleration);
            localVelocity.Normalize();
            foreach (Wheel w in wheels)
            {
                angular = transform.InverseTransformVector(rigidbody.angularVelocity);
                // Each wheel is mirrored by its side, so left and right push the same way along
                // their tilted axes; w.force, halved by UpdateWheel on the low side, adjusts that
                // wheel's share.
                rigidbody.AddForceAtPosition(w.transform.right * Mathf.Sign(w.transform.localPosition.x) * rigidbody.mass*6 * throttle *w.force, w.transform.position);
            }
        }



    }
    public override void UpdateWheel(ref Wheel w)
    {


        if (flying||changing )
        {

            Vector3 p = w.collider.transform.position;
            Quaternion q;
            // GetWorldPose overwrites both p and q, so the starting value of p is not used.
            w.collider.GetWorldPose(out p, out q);
            w.transform.rotation = q;
            w.transform.position = p;



            int sign = (int)Mathf.Sign(w.transform.localPosition.x);
            int sign2 = (int)Mathf.Sign(w.transform.localPosition.z);

            // Tilt angle about the wheel's z axis: the wing angle mirrored by side, a pitch
            // correction from nose tilt, pitch rate, forward speed and Pitch input signed by front
            // or back, and a roll correction.
            float extr = ((sign * wheelangle) );
            float c = ((transform.forward.y - angular.x * 0.8f + localVelocity.z * 0.1f));

            extr += (c +CrossInput.GetAxis("Pitch")*1.5f )*-sign2*sign*3 * gear;
            extr += ((transform.right.y + angular.z * 0.1f) )* -10 * gear;
            w.force = 1;
            // When the body rolls past 0.3 toward one side, wheels on that side are halved.
            if (Mathf.Abs(transform.right.y + angular.z) > 0.3f)
            {
                if (Mathf.Sign(transform.right.y + angular.z) == sign)
                {
                    w.force = 0.5f;
                }
            }

            w.transform.localEulerAngles =  Vector3.forward * extr;

            if (w.Steer)
                w.transform.Rotate(0, CrossInput.horizontal * 5, 0);

            // Pitch input yaws the wheels in opposite directions on each side.
            w.transform.Rotate(0, pitchInput * -30 * sign, 0);


            w.ang += w.collider.rpm * Time.deltaTime * 9;
            w.transform.Rotate(w.ang, 0, 0);

        }
        else
        {
            Vector3 p = w.collider.transform.position;
            Quaternion q;
            w.collider.GetWorldPose(out p, out q);
            w.transform.rotation = q;
            w.transform.position = p;
        }

        // Brakes are cleared every step; zero throttle instead applies Torque * 50 braking and no
        // drive.
        w.collider.brakeTorque = 0;
        if(throttle != 0)
            w.collider.motorTorque = throttle* Torque;
        else
        {
            w.collider.brakeTorque = Torque*50;
            w.collider.motorTorque = 0;
        }

    }
}
