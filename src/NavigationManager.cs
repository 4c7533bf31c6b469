using UnityEngine;

/// <summary>
/// The screens, such as "Game" and "GameOver", are children of the level's NavigationManager.
/// </summary>
public class NavigationManager : MonoBehaviour
{
    public static Transform Get(string name)
    {
        return FindObjectOfType<NavigationManager>().transform.Find(name);
    }
}
