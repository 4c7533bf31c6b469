/*
 * Waits fliptime seconds, then turns the object 180 degrees about its local y axis at speed
 * degrees per second, and repeats.
 */
using UnityEngine;

public class Flipper : MonoBehaviour {
    public float fliptime = 1.5f;
    float time;
    bool flipping = false;
    public float speed = 100;
    float fliprot =0;
	// Use this for initialization
	void Start () {
        time = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
	 if(flipping)
        {
            float r = Time.deltaTime * speed;
            // The last step is trimmed so each turn ends at exactly 180; at 170 with r 15, only 10
            // is applied.
            if(fliprot + r >180)
            {
                r = 180 - fliprot;
                flipping = false;
                time = Time.time;
            }
            fliprot += r;
            transform.Rotate(0, r, 0);
        }
     else if(Time.time - time > fliptime)
        {
            flipping = true;
            fliprot = 0;
        }

      
	}
}
