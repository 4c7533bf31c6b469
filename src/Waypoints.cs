using UnityEngine;

public class Waypoints : MonoBehaviour
{
    public Vector3[] waypoints;
}
