using UnityEngine;

public class WindLevel : MonoBehaviour
{
    // The wind of each 100 m band of altitude, from the ground up.
    public Vector3[] levels;
}
