/*
 * Target lock and alternating weapon fire. While no target is held, a forward ray up to 800 units
 * on the "Bot" layer picks one, and the target property hands it to every Weapon child. OnGUI
 * draws a lock marker that shrinks with distance, and drops the target once it is behind the
 * camera's forward half or off screen. The "firefuze" GUI call fires weapons in turn.
 */
using UnityEngine;
using System.Collections;

public class FuzeController : MonoBehaviour {

    Weapon[] weapons;
    int currfuze = 0;
    public Texture lockedTexture;
    public Transform _target;
    RaycastHit hit;
    int layermask;

    void Awake()
    {
        weapons = gameObject.GetComponentsInChildren<Weapon>();
        GameGUI.RegisterP("firefuze", Fire);
        layermask = (1 << LayerMask.NameToLayer("Bot"));
    }

    Transform target
    {
        get { return _target; }
        // Only a non-null target is handed to weapons; setting null clears the lock here without
        // touching the weapons' targets.
        set {
            _target = value;
            foreach(Weapon w in weapons)
            {
                if (w && _target)
                    w.target = _target.gameObject;
            }
        }
    }

	
    void FixedUpdate()
    {
        if(!target &&Physics.Raycast(transform.position, transform.forward, out hit, 800,layermask))
        {
            target = hit.transform;
        }
    }
    void OnGUI()
    {
        if (target && lockedTexture)
            if (Vector3.Dot(transform.forward, target.position - transform.position) > 0)
            {
                Vector3 screenPoint = Camera.main.WorldToScreenPoint(target.position);
                if (new Rect(0, 0, Screen.width, Screen.height).Contains(screenPoint))
                {
                    float maxdist = 1000;
                    float dist = Vector3.Distance(transform.position, target.position);
                    if (dist > maxdist)
                        dist = maxdist;
                    // Marker scale runs from 0.55 at distance 0 down to 0.1 at 1000 or more; at
                    // 500, it is 0.325.
                    float scale = ((maxdist - dist) / (maxdist * 2) * 0.9f + 0.1f);
                    // GUI y runs downward from the top, so the screen point's y is flipped.
                    GUI.DrawTexture(new Rect(screenPoint.x - lockedTexture.width * scale / 2, Screen.height - screenPoint.y - lockedTexture.height * scale / 2, lockedTexture.width * scale, lockedTexture.height * scale), lockedTexture);
                }
                else
                {
                    target = null;
                }
            }
            else
            {
                target = null;
            }
    }
    /// <summary>
    /// Round-robin fire: if the current slot's weapon has been destroyed, the list is fetched again
    /// and the index rechecked; with no weapons, nothing fires.
    /// </summary>
    public void Fire(object[] o)
    {
        while (true)
        {
            if (weapons.Length == 0)
                return;
            if (weapons.Length <= currfuze)
                currfuze = 0;
            if (weapons[currfuze] != null)
                break;
            weapons = gameObject.GetComponentsInChildren<Weapon>();
        }

        weapons[currfuze].Fire();
        currfuze++;
    }

    IEnumerator CheckTarget()
    {
        
        yield return new WaitForSeconds(0.3f);
        foreach(Weapon w in weapons)
        {
        }
        

        StartCoroutine(CheckTarget());
    }
}
