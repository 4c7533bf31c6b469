/*
 * Checks the game's combat behaviours in small scenes built with the Scene helpers, driven by
 * Host.Run and GameGUI.Call, with assertions on headings, positions, locks and private state. A
 * Rigidbody appearing on a target is how the kill tests see a hit, and a destroyed object is seen
 * through the stub rule that it compares equal to null.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class CombatTests : Scene
{
    [Fact]
    public void BotPlaneFollowsWaypointsInTurnAndDropsBombs()
    {
        Waypoints ways = Add<Waypoints>("ways");
        // Seen from the start at (0,100,0), the second waypoint lies straight along +z and the
        // third along -x, which the heading checks test at 2.5 s and 5.1 s in total.
        ways.waypoints = new[] { new Vector3(1000, 100, 0), new Vector3(0, 100, 300), new Vector3(-1000, 100, 0) };
        BotPlane plane = Add<BotPlane>("plane", null, new Vector3(0, 100, 0));
        plane.waypoints = ways;
        plane.mspeed = plane.maxspeed = 100;
        plane.bomb = Host.Prefab(Make("bomb"));
        plane.bomb.AddComponent<Hitable>();
        Host.Run(2.5f);
        Assert.True(plane.transform.forward.z > 0.9f);
        Host.Run(2.6f);
        Assert.True(plane.transform.forward.x < -0.9f);
        Assert.InRange(Object.FindObjectOfType<Hitable>().transform.position.y - plane.transform.position.y, -11, -9);
        // At 16.6 s in total, a heading with x above 0.5 means the plane has turned back toward
        // the first waypoint at x = 1000.
        Host.Run(11.5f);
        Assert.True(plane.transform.forward.x > 0.5f);
    }

    [Fact]
    public void BotPlaneWithoutWaypointsFliesAtItsSpeedToRandomTargets()
    {
        BotPlane plane = Add<BotPlane>("plane", null, new Vector3(0, 100, 0));
        FieldInfo target = typeof(BotPlane).GetField("target", BindingFlags.NonPublic | BindingFlags.Instance);
        Host.Run(0.02f);
        Vector3 first = (Vector3)target.GetValue(plane), at = plane.transform.position;
        Host.Run(0.02f);
        // Moving 0.8 to 1.5 m in one 0.02 s step means a speed of 40 to 75 m/s.
        Assert.InRange(Vector3.Distance(at, plane.transform.position), 0.8f, 1.5f);
        Host.Run(8);
        Vector3 next = (Vector3)target.GetValue(plane);
        Assert.NotEqual(first, next);
        Assert.InRange(next.y, 50, 300);
        Assert.InRange(new Vector3(next.x, 0, next.z).magnitude, 0, 1005);
    }

    [Fact]
    public void DestroyedPlaneFinishesItsQuestAndIsReplaced()
    {
        // enemycount is static, so it is reset before this test counts on it.
        EnemyGenerator.enemycount = 0;
        LevelManager level = Add<LevelManager>("level");
        EnemyGenerator generator = Add<EnemyGenerator>("generator");
        generator.enemy = Host.Prefab(Make("plane"));
        generator.enemy.AddComponent<BotPlane>();
        generator.max = 2;
        Host.Run(0.1f);
        Assert.Equal(2, level.QuestsLeft());
        Object.Destroy(Object.FindObjectOfType<BotPlane>().gameObject);
        Host.Run(0.02f);
        // One step after the destroy the count and quests drop to one; two steps later a
        // replacement brings both back to two.
        Assert.Equal(1, EnemyGenerator.enemycount);
        Assert.Equal(1, level.QuestsLeft());
        Host.Run(0.04f);
        Assert.Equal(2, EnemyGenerator.enemycount);
        Assert.Equal(2, level.QuestsLeft());
    }

    static FuzeController MakeFuze(out Weapon[] weapons)
    {
        Add<Camera>("camera").gameObject.tag = "MainCamera";
        FuzeController fuze = Add<FuzeController>("car");
        fuze.lockedTexture = new Texture { width = 100, height = 100 };
        weapons = new[] { Add<Weapon>("missile", fuze.transform), Add<Weapon>("missile", fuze.transform) };
        return fuze;
    }

    /// <summary>
    /// A bot with a sphere Collider of the stub's default 0.5 m radius and a Destroyable, on the
    /// given layer.
    /// </summary>
    static GameObject Target(Vector3 position, int layer)
    {
        GameObject bot = Make("bot", null, position);
        bot.layer = layer;
        bot.AddComponent<Collider>();
        bot.AddComponent<Destroyable>();
        return bot;
    }

    [Fact]
    public void FuzeLocksOnABotAheadAndDropsItBehindOrOffScreen()
    {
        FuzeController fuze = MakeFuze(out Weapon[] weapons);
        Target(new Vector3(0, 0, 100), 0);
        // The bot at 100 m is nearer but on layer 0, so a lock on the one at 500 m shows the
        // layer-0 bot is passed over.
        GameObject bot = Target(new Vector3(0, 0, 500), LayerMask.NameToLayer("Bot"));
        Host.Run(0.04f);
        Assert.Same(bot, weapons[0].target);
        Assert.Same(bot, weapons[1].target);
        // The first drawn marker is expected 32.5 wide at 500 m and 10 wide at 1500 m, so it
        // shrinks with distance.
        Assert.Equal(32.5f, GUI.drawn[0].width, 2);
        bot.transform.position = new Vector3(0, 0, 1500);
        Host.Run(0.02f);
        Assert.Equal(10, GUI.drawn[0].width, 2);
        bot.transform.position = new Vector3(0, 0, -50);
        Host.Run(0.02f);
        Assert.True(fuze._target == null);
        bot.transform.position = new Vector3(0, 0, 500);
        Host.Run(0.02f);
        bot.transform.position = new Vector3(1000, 0, 10);
        Host.Run(0.02f);
        // After relocking at 500 m, a bot 1000 m to the side and only 10 m ahead is expected off
        // screen, which drops the lock too.
        Assert.True(fuze._target == null);
    }

    [Fact]
    public void FuzeFiresItsMissilesInTurnAtTheTarget()
    {
        MakeFuze(out Weapon[] weapons);
        GameObject bot = Target(new Vector3(0, 0, 300), LayerMask.NameToLayer("Bot"));
        Host.Run(0.04f);
        GameGUI.Call("firefuze");
        Assert.True(weapons[0].transform.parent == null && weapons[1].transform.parent != null);
        Host.Run(3);
        // Within 3 s the missile is destroyed, so it compares equal to null, and its target has
        // taken a Rigidbody.
        Assert.True(weapons[0] == null);
        Assert.NotNull(bot.GetComponent<Rigidbody>());
        GameGUI.Call("firefuze");
        Assert.True(weapons[1].transform.parent == null);
        Host.Run(3);
        Assert.True(weapons[1] == null);
        // A third fire with no missiles left is expected to pass without an exception.
        GameGUI.Call("firefuze");
    }

    [Fact]
    public void CheckFireKillsHitablesOnLayer11InTheBoxAhead()
    {
        Add<CheckFire>("gun");
        // near is 5 m ahead on layer 11, far is 20 m ahead, and other sits at near's spot on layer
        // 0, so only near should be hit.
        GameObject near = Target(new Vector3(0, 0, 5), 11), far = Target(new Vector3(0, 0, 20), 11), other = Target(new Vector3(0, 0, 5), 0);
        Host.Run(0.5f);
        Assert.NotNull(near.GetComponent<Rigidbody>());
        Assert.Null(far.GetComponent<Rigidbody>());
        Assert.Null(other.GetComponent<Rigidbody>());
    }

    [Fact]
    public void DestroyableIsReplacedByItsWreckOrFalls()
    {
        GameObject shelf = Make("shelf", null, new Vector3(0, 10, 0));
        Destroyable vase = Add<Destroyable>("vase", shelf.transform, new Vector3(1, 2, 3));
        vase.transform.localScale = new Vector3(2, 2, 2);
        vase.transform.forward = Vector3.right;
        vase.destroyed = Host.Prefab(Make("shards"));
        // crate has no wreck set, so it is expected to fall as a body of its mass instead.
        Destroyable crate = Add<Destroyable>("crate", null, new Vector3(0, 10, 0));
        crate.mass = 80;
        GameObject box = crate.gameObject;
        Host.Run(0.02f);
        vase.OnDead();
        crate.OnDead();
        Host.Run(1);
        Assert.True(vase.gameObject == null);
        Transform shards = shelf.transform.GetChild(0);
        // The vase's local (1,2,3) under a shelf at (0,10,0) gives the world point (1,12,3) that
        // the wreck must take, along with the vase's scale and facing.
        Assert.Equal(new Vector3(1, 12, 3), shards.position);
        Assert.Equal(new Vector3(2, 2, 2), shards.localScale);
        Assert.True(shards.forward.x > 0.999f);
        Assert.Equal(80, box.GetComponent<Rigidbody>().mass);
        // Falling from y = 10 for 1 s drops about 4.9 m, to near 5.1, so below 6.
        Assert.True(box.transform.position.y < 6);
        Host.Run(5.1f);
        Assert.True(box == null);
    }

    [Fact]
    public void DestroyTimerDestroysAfterItsTime()
    {
        GameObject smoke = Make("smoke"), flash = Make("flash");
        DestroyTimer later = Add<DestroyTimer>("timer"), now = Add<DestroyTimer>("timer");
        later.todestroy = smoke;
        later.time = 1;
        now.todestroy = flash;
        // now keeps its default time and flash is gone after one step; smoke must last past 0.92 s
        // and be gone by 1.12 s.
        Host.Run(0.02f);
        Assert.True(flash == null);
        Host.Run(0.9f);
        Assert.True(smoke != null);
        Host.Run(0.2f);
        Assert.True(smoke == null);
    }
}
