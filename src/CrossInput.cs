using UnityEngine;

public static class CrossInput
{
    public static float horizontal { get { return Input.GetAxis("Horizontal"); } }
    public static float vertical { get { return Input.GetAxis("Vertical"); } }

    public static float GetAxis(string name)
    {
        return Input.GetAxis(name);
    }
}
