/*
 * Tests for world components, built on a Scene base whose Add and Make create objects, with
 * Host.Run advancing simulated time. Each test builds a small object graph, runs some frames, then
 * asserts on transforms, active flags, layers or the static AdNetwork.requests list.
 */
using UnityEngine;
using Xunit;

public class WorldTests : Scene
{
    [Fact]
    public void CarDamageDentsAtEachContactAndEndsTheGame()
    {
        Transform screens = Add<NavigationManager>("screens").transform;
        GameObject game = Make("Game", screens), over = Make("GameOver", screens);
        // GameOver starts inactive, so its later activation shows the game actually ended.
        over.SetActive(false);
        MeshFilter mesh = Add<MeshFilter>("car");
        // Two vertices sit at z=2 under the contact x values -1 and 1. The vertex at the origin is
        // far from every contact, so it must stay put.
        Vector3[] start = { new Vector3(-1, 0, 2), new Vector3(1, 0, 2), Vector3.zero };
        mesh.mesh.vertices = start;
        CarDamage damage = mesh.gameObject.AddComponent<CarDamage>();
        // The expected drop from 19 to 4 equals the first hit's speed of 15, which leaves too
        // little for the second hit of speed 5.
        damage.can = 19;
        // One short frame lets the components start before any collision is sent.
        Host.Run(0.02f);
        // Builds one contact per x at z=2.2 with a normal facing -z, and sets the relative
        // velocity to -speed along z. It then returns the vertices after the collision message.
        Vector3[] Hit(float speed, params float[] xs)
        {
            ContactPoint[] contacts = new ContactPoint[xs.Length];
            for (int i = 0; i < xs.Length; i++)
                contacts[i] = new ContactPoint { point = new Vector3(xs[i], 0, 2.2f), normal = new Vector3(0, 0, -1) };
            mesh.gameObject.SendMessage("OnCollisionEnter", new Collision { contacts = contacts, relativeVelocity = new Vector3(0, 0, -speed) });
            return mesh.mesh.vertices;
        }
        Vector3[] v = Hit(15, -1, 1);
        Assert.InRange(v[0].z, 1.5f, 1.7f);
        Assert.InRange(v[1].z, 1.5f, 1.7f);
        Assert.Equal(Vector3.zero, v[2]);
        Assert.Equal(4, damage.can);
        Assert.True(game.activeSelf);
        damage.Repair();
        Assert.Equal(start, mesh.mesh.vertices);
        // This single contact at x=-1 should dent only vertex 0 and leave the vertex at x=1 at
        // z=2.
        v = Hit(5, -1);
        Assert.InRange(v[0].z, 1.8f, 1.95f);
        Assert.Equal(2, v[1].z);
        Assert.False(game.activeSelf);
        Assert.True(over.activeSelf);
    }

    [Fact]
    public void AxisFollowKeepsItsHeightOverThePlayerOrTheTarget()
    {
        GameObject player = Make("player");
        Add<GameManager>("game").player = player;
        AxisFollow map = Add<AxisFollow>("minimap"), marker = Add<AxisFollow>("marker");
        marker.target = player.transform;
        marker.additive = true;
        marker.y = 2;
        Host.Run(0.02f);
        player.transform.position = new Vector3(10, 5, -2);
        Host.Run(0.02f);
        // The untargeted map takes the player's x and z at height 450. The additive marker adds
        // y=2 to the player's height of 5, giving 7.
        Assert.Equal(new Vector3(10, 450, -2), map.transform.position);
        Assert.Equal(new Vector3(10, 7, -2), marker.transform.position);
    }

    [Fact]
    public void CheckDistanceShowsItsChildOnlyNearThePlayer()
    {
        GameObject player = Make("player");
        Add<GameManager>("game").player = player;
        // The sign is 100 units from the player at the origin, which counts as near. Moving the
        // player to x=300 counts as far.
        GameObject light = Make("light", Add<CheckDistance>("sign", null, new Vector3(100, 0, 0)).transform);
        light.SetActive(false);
        Host.Run(1.1f);
        Assert.True(light.activeSelf);
        player.transform.position = new Vector3(300, 0, 0);
        Host.Run(1);
        Assert.False(light.activeSelf);
    }

    [Fact]
    public void FlipperTurnsHalfARoundThenRests()
    {
        Transform door = Add<Flipper>("door").transform;
        Host.Run(2.5f);
        // At 2.5 s the door is mid-turn. By 3.5 s it faces -z and holds there through 4.8 s, then
        // moves again by 5.3 s.
        Assert.InRange(door.forward.z, -0.99f, 0.99f);
        Host.Run(1);
        Assert.True(door.forward.z < -0.99999f && Mathf.Abs(door.forward.x) < 1e-3f);
        Host.Run(1.3f);
        Assert.True(door.forward.z < -0.99999f);
        Host.Run(0.5f);
        Assert.True(door.forward.z > -0.999f);
    }

    [Fact]
    public void InteractPutsThePlayerInTheCar()
    {
        GameObject player = Add<Player>("player").gameObject;
        Add<GameManager>("game").player = player;
        VehicleInteract car = Add<VehicleInteract>("car");
        Host.Run(0.02f);
        car.Interact();
        // Interact is expected to move the player onto layer 9.
        Assert.Equal(9, player.layer);
    }

    [Fact]
    public void NativeAdServiceInitsEveryContainerWithoutHideFlags()
    {
        NativeAdService service = Add<NativeAdService>("ads");
        service.nativeAds = new[]
        {
            new NativeAdService.native { key = "menu", placementid = "p-menu" },
            new NativeAdService.native { key = "shop", placementid = "p-shop" },
            new NativeAdService.native { key = "pause", placementid = "p-pause" },
        };
        Add<NativeAdContainer>("menu").key = "menu";
        NativeAdContainer shop = Add<NativeAdContainer>("shop"), pause = Add<NativeAdContainer>("pause");
        shop.key = "shop";
        // The shop is inactive yet still expected in the requests. The pause container, hidden in
        // the hierarchy, is expected to be skipped.
        shop.gameObject.SetActive(false);
        pause.key = "pause";
        pause.hideFlags = HideFlags.HideInHierarchy;
        // The requests list is static, so it is cleared to drop entries left by other tests.
        AdNetwork.requests.Clear();
        Host.Run(0.02f);
        Assert.Equal(new[] { "p-menu", "p-shop" }, AdNetwork.requests);
    }
}
