/*
 * Holds a path as an array of points, each pairing a position with its movement type.
 */
using UnityEngine;

public class MovePath {
	public enum Type {
		Walk,
		Running,
		Jump,
	};
	public class Point {
		public Vector3 position;
		public Type type;
		public Point(Vector3 p, Type t) {
			position = p;
			type = t;
		}
	}
	public Point[] points;
}
