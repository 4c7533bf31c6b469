using UnityEngine;

public class Player : MonoBehaviour
{
    // Called by SendMessage, e.g. "incar" when the player gets in a vehicle.
    public void setlayer(string name)
    {
        gameObject.layer = LayerMask.NameToLayer(name);
    }
}
