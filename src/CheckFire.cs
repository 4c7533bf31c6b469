/*
 * Every half second, kills each Hitable whose collider on layer 11 lies inside a 3 by 3 by 10 box
 * reaching forward from here.
 */
using UnityEngine;
using System.Collections;

public class CheckFire : MonoBehaviour
{

    Vector3 size = new Vector3(3, 3, 10);
    int zombiemask = (1 << 11);


    // Use this for initialization
    void Start()
    {

        StartCoroutine(CheckCollisions());
    }

    // Update is called once per frame
    void Update()
    {

    }


    IEnumerator CheckCollisions()
    {
        // OverlapBox takes half extents, and centring the box 5 units ahead makes its 10-unit
        // length begin at this object.
        var cols = Physics.OverlapBox(transform.position + transform.forward * 5, size * 0.5f, transform.rotation, zombiemask);
        foreach (Collider col in cols)
        {
            if (col.GetComponentInParent<Hitable>())
            {
                col.GetComponentInParent<Hitable>().OnDead();
            }
        }
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(CheckCollisions());
    }
}
