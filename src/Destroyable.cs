/*
 * Hitable that, on death, is either swapped for an instance of the destroyed prefab with the same
 * parent, position, rotation and scale, or given a Rigidbody of the set mass so it falls and is
 * removed 6 seconds later.
 */
using UnityEngine;

public class Destroyable : Hitable
{

    public GameObject destroyed;
    public int mass = 50;
    // Use this for initialization
    void Start()
    {

    }



	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public override void OnDead()
    {
        base.OnDead();
        // base.OnDead runs before the object is replaced or dropped.
        Destroyit();
        
    }
    public void Destroyit()
    {
        if (destroyed)
        {
            GameObject go = Instantiate(destroyed);
            go.transform.parent = transform.parent;
            go.transform.position = transform.position;
            go.transform.rotation = transform.rotation;
            go.transform.localScale = transform.localScale;

            Destroy(gameObject);
        }
        else
        {
            Rigidbody rig = gameObject.AddComponent<Rigidbody>();
            rig.mass = mass;
            Destroy(gameObject, 6);
            Destroy(this);
        }
    }
}
