using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GameObject player;

    public static GameObject GetPlayer()
    {
        return FindObjectOfType<GameManager>().player;
    }
}
