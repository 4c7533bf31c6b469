using UnityEngine;

/// <summary>
/// A missile: Fire makes it leave the car and fly at target; on reaching it the target's Hitable
/// dies and the missile is gone.
/// </summary>
public class Weapon : MonoBehaviour
{
    public GameObject target;
    public float speed = 150;
    bool fired = false;

    public void Fire()
    {
        fired = true;
        transform.parent = null;
    }

    void Update()
    {
        if (!fired)
            return;
        if (target)
        {
            Vector3 to = target.transform.position - transform.position;
            if (to.magnitude <= speed * Time.deltaTime)
            {
                Hitable h = target.transform.GetComponentInParent<Hitable>();
                if (h)
                    h.OnDead();
                Destroy(gameObject);
                return;
            }
            transform.forward = to;
        }
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }
}
