using UnityEngine;

public class AxisFollow : MonoBehaviour {

    public Transform target;
    public bool additive = false;
    public float y = 450;
    Vector3 tmp;
	// Use this for initialization
	void Start () {
        // Without an assigned target, the player is followed.
        if (!target)
            target = GameManager.GetPlayer().transform;
	}
	
	// Update is called once per frame
	void Update () {
        tmp = target.position;
        // With additive, y is a height above the target; otherwise an absolute height such as 450.
        if (additive )
        {
            tmp.y += y;
        }
        else
        {
            tmp.y = y;
        }
        transform.position = tmp;

	}
}
