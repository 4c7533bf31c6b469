using UnityEngine;

public class DestroyTimer : MonoBehaviour
{
    float currtime;
    public float time;
    public GameObject todestroy;

    // Use this for initialization
    void Start()
    {

        // A time of 0 destroys both at once.
        if (time == 0)
        {
            Destroy(this);
            Destroy(todestroy);
            return;
        }
        currtime = Time.time;

    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - currtime > time)
        {
            // Removing this component stops further checks after the first destroy.
            Destroy(this);
            Destroy(todestroy);
        }
    }
}
