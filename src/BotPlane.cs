/*
 * Enemy plane run as a LevelTask. It flies forward at a speed picked at random and steers smoothly
 * toward a target point, banking into the turn. With waypoints set, it starts at the nearest one
 * and a self-restarting coroutine advances to the next after the estimated flight time. Without
 * waypoints, a new random target is picked every few seconds. A bomb prefab is dropped every 5
 * seconds, and destruction reports the task finished and lowers the shared enemy count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class BotPlane : LevelTask
{
    private float speed;
    private Vector3 target;
    public Waypoints waypoints;
    private Vector3 startPosition;
    private int currway;
    public float mspeed = 40, maxspeed = 75;
    public GameObject bomb;
    private float time;
    private float currrot = 0;




    Vector3 currvelocity;
    public override void Start()
    {
        base.Start();
        // Speed is fixed for the plane's lifetime, somewhere between mspeed and maxspeed.
        speed = UnityEngine.Random.Range(mspeed, maxspeed);
        startPosition = transform.position;
        float min;
        if (waypoints)
        {


            // Nearest-waypoint search; on a tie, the lower index is kept.
            min = System.Int32.MaxValue;
            for (int i = 0; i < waypoints.waypoints.Length; i++)
            {
                float mag = (Vector3.Distance(waypoints.waypoints[i], this.transform.position));
                if (mag < min)
                {
                    min = mag;
                    currway = i;
                }
            }

            // The first switch comes after the flight to it, e.g. 600 m at 60 m/s after 10 s.
            time = min / speed;
            target = waypoints.waypoints[currway];
            StartCoroutine(FollowWaypoint());
        }
        else
        {
            StartCoroutine(RandomTarget());
        }
        if (bomb)
        {
            StartCoroutine(dropbomb());
        }
    }
    void Update()
    {
        transform.Translate(Vector3.forward * speed * Time.deltaTime, Space.Self);
        // Eases the nose toward the target within a 2-second smoothing time, turning at most 2
        // units of direction change per second.
        transform.forward = Vector3.SmoothDamp(transform.forward, target - transform.position, ref currvelocity, 2, 2);
        // Sideways turn rate, taken from the smoothing velocity in local space, builds up the bank
        // angle, which is kept within ±30 degrees.
        currrot += -transform.InverseTransformDirection(currvelocity).x * Time.deltaTime * 30;
        currrot = Mathf.Clamp(currrot, -30, 30);
        // Setting transform.forward above rebuilds the rotation with world up, so this roll leaves
        // the plane banked by currrot degrees.
        transform.Rotate(0, 0, currrot, Space.Self);
    }

    IEnumerator RandomTarget()
    {
        // Target is about 1000 units away in a random direction, and its height is then redrawn
        // between 50 below and 200 above the start.
        target = startPosition + UnityEngine.Random.onUnitSphere * 1000 + UnityEngine.Random.insideUnitSphere * 5;
        target.y = UnityEngine.Random.Range(startPosition.y - 50, startPosition.y + 200);
        // The integer overload gives a wait of 4 to 7 seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(4, 8));
        StartCoroutine(RandomTarget());
    }



    IEnumerator FollowWaypoint()
    {
        yield return new WaitForSeconds(time);
        currway++;
        if (currway >= waypoints.waypoints.Length)
        {
            currway = 0;
        }
        target = waypoints.waypoints[currway];
        // The integer overload jitters the height by -20 to 19 units.
        target.y = target.y + UnityEngine.Random.Range(-20, 20);
        // Each later switch waits for the flight to the new target.
        time = Vector3.Distance(transform.position, target) / speed;
        StartCoroutine(FollowWaypoint());
    }
    void OnDestroy()
    {
        TaskFinished();
        // The shared counter drops once for each destroyed plane.
        EnemyGenerator.enemycount--;
    }
    IEnumerator dropbomb()
    {
        // Spawns a bomb 10 units below the plane every 5 seconds, at world rotation of the prefab.
        yield return new WaitForSeconds(5);
        var bombObject = Instantiate(bomb);
        var tmp = transform.position;
        tmp.y -= 10;
        bombObject.transform.position = tmp;
        StartCoroutine(dropbomb());
    }
    /// <summary>
    /// Yields a single default quest entry.
    /// </summary>
    public override IEnumerable<LevelManager.TQuest> GetTasks()
    {
        yield return new LevelManager.TQuest();
    }
}
