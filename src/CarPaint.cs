using UnityEngine;

public class CarPaint : MonoBehaviour
{
    // Set when the paint has a second colour.
    public bool ikirenk;

    public void SetColor(object[] v)
    {
        GetComponent<Renderer>().materials[0].color = (Color)v[0];
    }

    public void SetColor2(object[] v)
    {
        GetComponent<Renderer>().materials[1].color = (Color)v[0];
    }
}
