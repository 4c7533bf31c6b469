/*
 * Checks the game's vehicle behaviours: each test builds a body and its parts with the Scene
 * helpers, presses GUI buttons with GameGUI.Call and sets input axes with Host.SetAxis. It then
 * runs the scene and asserts on velocities, part poses, sound and particle playback, and label
 * text from GameGUI.Get. The expected numbers rest on the stub physics: gravity of 9.81, no drag
 * and a ground at y = 0 that holds up bodies built at the origin.
 */
using UnityEngine;
using Xunit;

public class VehicleTests : Scene
{
    [Fact]
    public void NitroPlaysItsParticlesAndPushesForward()
    {
        Rigidbody body = Add<Rigidbody>("car");
        ParticleSystem flame = Add<ParticleSystem>("flame", Add<Nitro>("nitro", body.transform).transform);
        GameObject glow = Make("glow", flame.transform);
        Host.Run(0.02f);
        Assert.False(glow.activeSelf);
        GameGUI.Call("nitro", true);
        Assert.True(flame.isPlaying && glow.activeSelf);
        Host.Run(1);
        // The body starts at rest on the ground facing +z, so 15 m/s after 1 s means a push of
        // about 15 m/s² along its forward.
        Assert.InRange(body.velocity.z, 14.9f, 15.1f);
        GameGUI.Call("nitro", false);
        Host.Run(1);
        Assert.False(flame.isPlaying || glow.activeSelf);
        // With no drag and no wheels in the stub, the speed stays at 15 once nitro is off.
        Assert.InRange(body.velocity.z, 14.9f, 15.1f);
    }

    [Fact]
    public void ApplyForcePushesTheParentBodyAlongItsForward()
    {
        Rigidbody body = Add<Rigidbody>("body");
        body.transform.forward = Vector3.right;
        Add<ApplyForce>("thruster", body.transform).force = 10;
        Host.Run(1);
        // The thruster inherits the body's turn to +x, and force 10 on mass 1 for 1 s gives 10 m/s
        // along x.
        Assert.InRange(body.velocity.x, 9.9f, 10.1f);
        Assert.InRange(body.velocity.z, -0.01f, 0.01f);
    }

    static Balloon MakeBalloon(float heat, Vector3 position)
    {
        Add<WindLevel>("wind").levels = new[] { Vector3.zero, new Vector3(3, 0, 0) };
        Rigidbody body = Add<Rigidbody>("balloon", null, position);
        body.mass = 500;
        Make("com", body.transform, new Vector3(0, -2, 0));
        Balloon balloon = body.gameObject.AddComponent<Balloon>();
        balloon.firepar = Add<ParticleSystem>("burner", body.transform).transform;
        balloon.heating = AnimationCurve.Linear(0, 0, 1, 40);
        balloon.heat = heat;
        Host.Run(0.02f);
        return balloon;
    }

    [Fact]
    public void BalloonHeatsClimbsDriftsAndTurns()
    {
        Balloon balloon = MakeBalloon(60, new Vector3(0, 150, 0));
        Rigidbody body = balloon.GetComponent<Rigidbody>();
        GameGUI.Call("thrust", true);
        Assert.True(balloon.firepar.GetComponent<ParticleSystem>().isPlaying);
        Host.Run(1);
        // Starting from 60, one second of thrust is expected to add 40 to 55.
        Assert.InRange(balloon.heat, 100, 115);
        Assert.Equal((int)balloon.heat + "C", GameGUI.Get("heat"));
        // The wind of the 100-200 m band.
        Assert.InRange(body.velocity.x, 2.9f, 3.1f);
        Host.Run(3);
        Assert.True(body.velocity.y > 0);
        Assert.Equal(((int)body.transform.position.y).ToString(), GameGUI.Get("altitude"));
        GameGUI.Call("thrust", false);
        GameGUI.Call("air", true);
        float heat = balloon.heat;
        Host.Run(1);
        // One second with the air vent open is expected to cool by about 5.
        Assert.InRange(heat - balloon.heat, 4.9f, 5.1f);
        Host.SetAxis("Horizontal", 1);
        Host.SetAxis("Pitch", 1);
        Host.Run(0.5f);
        Assert.True(body.angularVelocity.y > 0.1f && body.angularVelocity.x > 0.1f);
    }

    [Fact]
    public void BalloonHeatStopsCoolingAtTwenty()
    {
        Balloon balloon = MakeBalloon(21, Vector3.zero);
        GameGUI.Call("air", true);
        // At the 5 per second seen above, 2 s of venting would take 21 down to 11, so ending at
        // 19.9 to 20 shows cooling stops at 20.
        Host.Run(2);
        Assert.InRange(balloon.heat, 19.9f, 20);
    }

    static FlyingCar MakeCar()
    {
        Rigidbody body = Add<Rigidbody>("car");
        body.mass = 1000;
        Wheel[] wheels = new Wheel[4];
        for (int i = 0; i < 4; i++)
        {
            // Even indices sit at x = -1 and odd ones at x = 1, and the first two at z = 1.5; a y
            // of 0.4 is within the stub wheel's 0.4 radius plus 0.05, so every wheel counts as on
            // the ground.
            Vector3 at = new Vector3(i % 2 == 0 ? -1 : 1, 0.4f, i < 2 ? 1.5f : -1.5f);
            wheels[i] = new Wheel { transform = Make("wheel", body.transform, at).transform, collider = Add<WheelCollider>("collider", body.transform, at) };
        }
        FlyingCar car = body.gameObject.AddComponent<FlyingCar>();
        car.wheels = wheels;
        return car;
    }

    [Fact]
    public void FlyingCarSwingsItsWheelsAndFlies()
    {
        FlyingCar car = MakeCar();
        AudioSource gears = car.gears = Add<AudioSource>("gears", car.transform), charge = car.charge = Add<AudioSource>("charge", car.transform);
        Host.Run(0.02f);
        GameGUI.Call("setwings", true);
        Assert.True(gears.isPlaying && charge.isPlaying);
        Host.SetAxis("Vertical", 1);
        Host.Run(3);
        // Left and right wheels tilt by about the angle, mirrored.
        Assert.InRange(car.wheels[0].transform.right.y, -0.8f, -0.6f);
        // A right.y of 0.6 to 0.8 is a tilt of about 37 to 53 degrees.
        Assert.InRange(car.wheels[1].transform.right.y, 0.6f, 0.8f);
        Assert.True(car.transform.position.y > 3);
        GameGUI.Call("setwings", false);
        Host.Run(6);
        // A dot above 0.999 leaves under about 2.6 degrees between the wheel's right and the
        // car's, so the wheels have swung back.
        Assert.True(Vector3.Dot(car.wheels[0].transform.right, car.transform.right) > 0.999f);
        Assert.False(gears.isPlaying || charge.isPlaying);
    }

    [Fact]
    public void FlyingCarDrivesBrakesAndShakesTheCamera()
    {
        FlyingCar car = MakeCar();
        Camera camera = Add<Camera>("camera", car.transform, new Vector3(0, 2, -6));
        camera.gameObject.AddComponent<CameraShake>();
        Host.SetAxis("Vertical", 1);
        Host.Run(2);
        Assert.Equal(car.Torque, car.wheels[0].collider.motorTorque);
        // After 2 s the camera is still within 1 mm of its set spot; after 4 more s, at over 50
        // m/s, it is expected to have moved.
        Assert.True(Vector3.Distance(camera.transform.localPosition, new Vector3(0, 2, -6)) < 1e-3f);
        Host.Run(4);
        Assert.True(car.speed > 50);
        Assert.True(Vector3.Distance(camera.transform.localPosition, new Vector3(0, 2, -6)) > 1e-3f);
        Host.SetAxis("Vertical", 0);
        Host.Run(0.5f);
        // Releasing the throttle gives a brake torque of 50 times Torque; the stub brake never
        // removes more than the current speed along the wheel, so the car settles at 0 rather than
        // reversing.
        Assert.Equal(car.Torque * 50, car.wheels[0].collider.brakeTorque);
        Assert.Equal(0, car.wheels[0].collider.motorTorque);
        Assert.InRange(car.speed, -0.1f, 0.1f);
    }

    [Fact]
    public void FlyingCarTakesItsSavedColours()
    {
        // The saved colours are set before the scene first runs: red for Color and blue for
        // Color2, each checked on one of the two materials.
        PlayerPrefs.SetString("Color", "1,0,0");
        PlayerPrefs.SetString("Color2", "0,0,1");
        FlyingCar car = MakeCar();
        car.savecolor = true;
        Renderer paint = Add<Renderer>("body", car.transform);
        paint.materials = new[] { new Material(), new Material() };
        paint.gameObject.AddComponent<CarPaint>().ikirenk = true;
        Host.Run(0.02f);
        Assert.Equal(1, paint.materials[0].color.r);
        Assert.Equal(1, paint.materials[1].color.b);
    }

    [Fact]
    public void WingsSetTheAnimatorsAndSwitchTheAircraft()
    {
        Rigidbody body = Add<Rigidbody>("car", null, new Vector3(0, 100, 0));
        body.gameObject.AddComponent<Aircraft>();
        KanatController wings = Add<KanatController>("wings", body.transform);
        Animator flap = Add<Animator>("flap", wings.transform);
        Host.Run(0.02f);
        void Check(System.Action open, System.Action close)
        {
            body.velocity = new Vector3(0, 0, 150);
            open();
            Assert.True(flap.GetBool("open"));
            Host.Run(0.5f);
            // Gravity alone would change the vertical speed by about -4.9 in 0.5 s, so a climb
            // above 2 shows lift; after closing, the vertical speed must turn negative.
            Assert.True(body.velocity.y > 2);
            close();
            Assert.False(flap.GetBool("open"));
            Host.Run(0.5f);
            Assert.True(body.velocity.y < 0);
        }
        Check(() => GameGUI.Call("setwings", true), () => GameGUI.Call("setwings", false));
        // The same check runs once through the GUI button and once through direct OpenWings and
        // CloseWings calls.
        Check(() => wings.OpenWings(null), () => wings.CloseWings(null));
    }

    [Fact]
    public void ThreeWingClipsOpenInTurnAndCloseInReverse()
    {
        KanatController wings = Add<KanatController>("wings");
        // With legacy set, the test expects the three Animation clips, each 1 s long, to play in
        // turn.
        wings.legacy = true;
        Animation[] clips = new Animation[3];
        for (int i = 0; i < 3; i++)
        {
            clips[i] = Add<Animation>("clip", wings.transform);
            clips[i].clip = new AnimationClip { name = "clip" + i, length = 1 };
        }
        Host.Run(0.02f);
        void Playing(bool first, bool rest, float speed)
        {
            Assert.Equal(new[] { first, rest, rest }, new[] { clips[0].isPlaying, clips[1].isPlaying, clips[2].isPlaying });
            // Clips 1 and 2 share the rest flag; the speed checked is clip0's while the first
            // plays and clip1's otherwise.
            Assert.Equal(speed, clips[first ? 0 : 1][first ? "clip0" : "clip1"].speed);
        }
        GameGUI.Call("setwings", true);
        Host.Run(0.5f);
        Playing(true, false, 1);
        Host.Run(0.6f);
        Playing(false, true, 1);
        Host.Run(1.2f);
        GameGUI.Call("setwings", false);
        Host.Run(0.5f);
        // Closing plays at speed -1 in reverse order: the last two clips first, then clip0 by 1.1
        // s after the close.
        Playing(false, true, -1);
        Host.Run(0.6f);
        Playing(true, false, -1);
    }
}
