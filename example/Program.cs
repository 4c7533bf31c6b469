// Does the host's part: builds one level from the game's own classes, then runs it on typed commands.
using System;
using System.Globalization;
using UnityEngine;

GameObject Make(string name, Transform parent = null, Vector3 position = default)
{
    GameObject go = new GameObject(name);
    go.transform.parent = parent;
    go.transform.localPosition = position;
    return go;
}
T Add<T>(string name, Transform parent = null, Vector3 position = default) where T : Component, new() => Make(name, parent, position).AddComponent<T>();
Animation Clip(string name, Transform parent)
{
    Animation a = Add<Animation>(name, parent);
    a.clip = new AnimationClip { name = name, length = 1 };
    return a;
}

GameObject player = Add<Player>("player", null, new Vector3(5, 0, 0)).gameObject;
Add<GameManager>("game").player = player;
Transform screens = Add<NavigationManager>("screens").transform;
Make("Game", screens);
Make("GameOver", screens).SetActive(false);
LevelManager level = Add<LevelManager>("level");

// The flying car.
Rigidbody body = Add<Rigidbody>("car");
Transform car = body.transform;
body.mass = 1000;
Wheel[] wheels = new Wheel[4];
for (int i = 0; i < 4; i++)
{
    Vector3 at = new Vector3(i % 2 == 0 ? -1 : 1, 0.4f, i < 2 ? 1.5f : -1.5f);
    wheels[i] = new Wheel { transform = Make("wheel", car, at).transform, collider = Add<WheelCollider>("wheelcollider", car, at), Steer = i < 2 };
}
AudioSource gears = Add<AudioSource>("gears", car), charge = Add<AudioSource>("charge", car);
Transform wings = Make("wings", car).transform;
wings.gameObject.AddComponent<KanatController>().legacy = true;
Clip("wing", wings);
Clip("flapleft", wings);
Clip("flapright", wings);
Add<Nitro>("nitro", car);
Add<ParticleSystem>("flame", car.Find("nitro"));
Transform fuze = Make("fuze", car).transform;
fuze.gameObject.AddComponent<FuzeController>().lockedTexture = new Texture { width = 64, height = 64 };
Add<Weapon>("missile", fuze, new Vector3(-1, 0, 0));
Add<Weapon>("missile", fuze, new Vector3(1, 0, 0));
car.gameObject.AddComponent<MeshFilter>().mesh.vertices = new[] { new Vector3(-1, 0.5f, 2), new Vector3(1, 0.5f, 2), new Vector3(-1, 0.5f, -2), new Vector3(1, 0.5f, -2) };
car.gameObject.AddComponent<CarDamage>().can = 100;
car.gameObject.AddComponent<Renderer>().materials = new[] { new Material(), new Material() };
car.gameObject.AddComponent<CarPaint>();
FlyingCar flyingCar = car.gameObject.AddComponent<FlyingCar>();
flyingCar.wheels = wheels;
flyingCar.gears = gears;
flyingCar.charge = charge;
Camera main = Add<Camera>("main camera", car, new Vector3(0, 2, -6));
main.gameObject.tag = "MainCamera";
main.gameObject.AddComponent<CameraShake>();
Add<AxisFollow>("minimap camera").gameObject.AddComponent<Camera>();

// The balloon, in a wind that grows with height.
Add<WindLevel>("wind").levels = new[] { Vector3.zero, new Vector3(1, 0, 0), new Vector3(2, 0, 0) };
Rigidbody balloonBody = Add<Rigidbody>("balloon", null, new Vector3(50, 0, 0));
balloonBody.mass = 500;
Make("com", balloonBody.transform, new Vector3(0, -2, 0));
Balloon balloon = balloonBody.gameObject.AddComponent<Balloon>();
balloon.firepar = Add<ParticleSystem>("burner", balloonBody.transform).transform;
balloon.heating = AnimationCurve.Linear(0, 0, 1, 10);
balloon.heat = 60;

// Bot planes over waypoints, each a breakable target on the "Bot" layer.
Waypoints waypoints = Add<Waypoints>("waypoints");
waypoints.waypoints = new[] { new Vector3(0, 200, 600), new Vector3(600, 200, 0), new Vector3(0, 200, -600) };
GameObject plane = Host.Prefab(Make("plane"));
plane.layer = LayerMask.NameToLayer("Bot");
plane.AddComponent<BotPlane>().waypoints = waypoints;
plane.AddComponent<Collider>().radius = 5;
plane.AddComponent<Destroyable>();
EnemyGenerator generator = Add<EnemyGenerator>("generator", null, new Vector3(0, 200, 400));
generator.enemy = plane;
generator.max = 2;

NativeAdService ads = Add<NativeAdService>("ads");
ads.nativeAds = new[] { new NativeAdService.native { key = "menu", placementid = "menu-native" } };
Add<NativeAdContainer>("ad").key = "menu";

// The level loads (Awake, Start) before the first command.
Host.Run(Time.fixedDeltaTime);
string[] buttons = { "setwings", "reversegear", "nitro", "firefuze", "thrust", "air" };
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float number = 0;
    bool flag = true;
    if (w.Length == 3 && w[0] == "axis" && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
        Host.SetAxis(w[1], number);
    else if (w.Length == 2 && w[0] == "run" && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number >= 0)
    {
        Host.Run(number);
        double wheelAngle = Math.Acos(Math.Clamp(Vector3.Dot(car.right, wheels[0].transform.right), -1, 1)) * Mathf.Rad2Deg;
        Console.WriteLine($"t={Time.time:F1}s car {car.position} {flyingCar.speed:F0} km/h wheels {wheelAngle:F0}° | balloon heat {GameGUI.Get("heat")} altitude {GameGUI.Get("altitude")} | planes {EnemyGenerator.enemycount} quests {level.QuestsLeft()} | screen {(screens.Find("Game").gameObject.activeSelf ? "Game" : "GameOver")}");
    }
    else if (w.Length > 0 && w.Length <= 2 && Array.IndexOf(buttons, w[0]) >= 0 && (w.Length == 1 || bool.TryParse(w[1], out flag)))
        GameGUI.Call(w[0], flag);
    else
        Console.WriteLine($"can't read: {line}");
}
