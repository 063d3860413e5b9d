// Stand-in for the engine's Rect, Bounds and Ray types (plain replacement, see README).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		/// <summary>
		/// With a negative width these give x + width as xMin and x as xMax, unlike Unity, where
		/// xMin is always x; yMin and yMax treat height alike.
		/// </summary>
		public float xMin => Math.Min(x, x + width);
		public float xMax => Math.Max(x, x + width);
		public float yMin => Math.Min(y, y + height);
		public float yMax => Math.Max(y, y + height);

		public override string ToString() =>
			"(x:" + F(x) + ", y:" + F(y) + ", width:" + F(width) + ", height:" + F(height) + ")";
		static string F(float f) => f.ToString("F2", CultureInfo.InvariantCulture);
	}

	// An axis-aligned box.
	public struct Bounds
	{
		Vector3 c, e;

		public Bounds(Vector3 center, Vector3 size) { c = center; e = size * 0.5f; }

		public Vector3 center => c;
		public Vector3 size => e * 2f;
		public Vector3 extents => e;
		public Vector3 min => c - e;
		public Vector3 max => c + e;

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			e = (max - min) * 0.5f;
			c = min + e;
		}

		public void Encapsulate(Vector3 p)
		{
			Vector3 lo = min, hi = max;
			SetMinMax(new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z)),
				new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z)));
		}

		public override bool Equals(object o) => o is Bounds b && c.Equals(b.c) && e.Equals(b.e);
		public override int GetHashCode() => HashCode.Combine(c, e);
		public override string ToString() => "Center: " + c + ", Extents: " + e;
	}

	public struct Ray
	{
		Vector3 o, d;

		// The direction is stored normalized.
		public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }

		public Vector3 origin => o;
		public Vector3 direction => d;

		public override string ToString() => "Origin: " + o + ", Dir: " + d;
	}
}
