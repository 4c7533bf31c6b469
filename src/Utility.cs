using System.Globalization;
using UnityEngine;

public static class Utility
{
    // "0,0.7,0.4" sets r, g and b of c.
    public static Color Parsecolor(Color c, string rgb)
    {
        string[] p = rgb.Split(',');
        c.r = float.Parse(p[0], CultureInfo.InvariantCulture);
        c.g = float.Parse(p[1], CultureInfo.InvariantCulture);
        c.b = float.Parse(p[2], CultureInfo.InvariantCulture);
        return c;
    }
}
