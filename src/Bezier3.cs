/*
 * Evaluates a cubic Bezier curve from four control points, storing the polynomial coefficients
 * once so each point costs three multiply-adds in Horner form.
 */
using UnityEngine;

public class Bezier3
{
    public Bezier3(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
    {
        // f(t) = (-a + 3b -3c + d)*t^3 + (3a-6b+3c-0)*t^2 + (-3a+3b-0+0)*t + (a-0+0+0)
        this.a = a;
        x = -3 * a + 3 * b;
        y = 3 * a - 6 * b + 3 * c;
        z = -1 * a + 3 * b - 3 * c + d;
    }

    public Vector3 GetPointAtTime(float t)
    {
        return a + (x + (y + z * t) * t) * t;
    }

    private Vector3 a;
    private Vector3 x;
    private Vector3 y;
    private Vector3 z;

};
