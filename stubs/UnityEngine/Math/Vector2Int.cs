// Stands in for Unity's Vector2Int.
namespace UnityEngine
{
	public struct Vector2Int
	{
		public int x;
		public int y;

		public Vector2Int(int x, int y) { this.x = x; this.y = y; }

		public int this[int index]
		{
			get
			{
				switch (index) { case 0: return x; case 1: return y; }
				throw new System.IndexOutOfRangeException("Invalid Vector2Int index!");
			}
			set
			{
				switch (index) { case 0: x = value; break; case 1: y = value; break;
					default: throw new System.IndexOutOfRangeException("Invalid Vector2Int index!"); }
			}
		}

		public static Vector2Int zero { get { return new Vector2Int(0, 0); } }
		public static Vector2Int one { get { return new Vector2Int(1, 1); } }
		public static Vector2Int up { get { return new Vector2Int(0, 1); } }
		public static Vector2Int down { get { return new Vector2Int(0, -1); } }
		public static Vector2Int left { get { return new Vector2Int(-1, 0); } }
		public static Vector2Int right { get { return new Vector2Int(1, 0); } }

		public int sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y); } }

		public void Set(int newX, int newY) { x = newX; y = newY; }
		public static float Distance(Vector2Int a, Vector2Int b) { return (a - b).magnitude; }

		public static Vector2Int operator +(Vector2Int a, Vector2Int b) { return new Vector2Int(a.x + b.x, a.y + b.y); }
		public static Vector2Int operator -(Vector2Int a, Vector2Int b) { return new Vector2Int(a.x - b.x, a.y - b.y); }
		public static Vector2Int operator -(Vector2Int a) { return new Vector2Int(-a.x, -a.y); }
		public static Vector2Int operator *(Vector2Int a, Vector2Int b) { return new Vector2Int(a.x * b.x, a.y * b.y); }
		public static Vector2Int operator *(Vector2Int a, int b) { return new Vector2Int(a.x * b, a.y * b); }
		public static Vector2Int operator *(int a, Vector2Int b) { return new Vector2Int(a * b.x, a * b.y); }
		public static bool operator ==(Vector2Int lhs, Vector2Int rhs) { return lhs.x == rhs.x && lhs.y == rhs.y; }
		public static bool operator !=(Vector2Int lhs, Vector2Int rhs) { return !(lhs == rhs); }

		public static implicit operator Vector2(Vector2Int v) { return new Vector2(v.x, v.y); }
		public static explicit operator Vector3(Vector2Int v) { return new Vector3(v.x, v.y, 0f); }

		public override bool Equals(object other) { return other is Vector2Int && this == (Vector2Int)other; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}
}
