using UnityEngine;

public class Hitable : MonoBehaviour
{
    public virtual void OnDead()
    {
    }
}
