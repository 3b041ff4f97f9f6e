using UnityEngine;

public class Bezier2 {
	private Vector3 a;					// start point
	private Vector3 x;					// calc work
	private Vector3 y;					// calc work
	
	/// <summary>
	/// Stores the quadratic in power form a + x*t + y*t^2, so GetPointAtTime returns a at t=0 and c
	/// at t=1.
	/// </summary>
	public Bezier2(Vector3 a, Vector3 b, Vector3 c) {
		this.a = a;
		x = (-a-a+b+b);
		y = (a-b-b+c);
	}
	public Vector3 GetPointAtTime(float t){
		return a+(x+y*t)*t;
	}
	
	/// <summary>
	/// Approximates the curve length using 32 steps of 1/32.
	/// </summary>
	public float GetLength()
	{
		Vector3 prevTmp, tmp;
		float length;
		length = 0;
		prevTmp = Vector3.zero;
		float delta = 0.03125f;
		for(float t=delta; t<=1f; t+=delta) {
			tmp = (x+y*t)*t;
			// Each step adds the chord length.
			length += (tmp - prevTmp).magnitude;
			prevTmp = tmp;
		}
		return length;
	}
}
