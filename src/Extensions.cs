/*
 * Small helpers on Unity values: dropping z, setting alpha, a flat area, random points in a
 * collider's bounds, and converting an HSV colour to RGB.
 */
using UnityEngine;

public static class Extensions {

	public static Vector2 Flatten(this Vector3 v) {
		return new Vector2(v.x, v.y);
	}

	public static Color Transparent(this Color c) {
		c.a = 0;
		return c;
	}

	public static Color Opaque(this Color c) {
		c.a = 1;
		return c;
	}

	public static float Area(this Bounds b) {
		// The area uses x and y only and ignores depth.
		return b.size.x * b.size.y;
	}

	public static Vector3 RandomPointInBounds(this Collider2D c) {
		return RandomPointIn(c.bounds);
	}

	public static Vector3 RandomPointInBounds(this BoxCollider c) {
		return RandomPointIn(c.bounds);
	}

	static Vector3 RandomPointIn(Bounds b) {
		// Each axis is sampled separately within the bounds; a box of zero depth always gives its
		// centre's z.
		return new Vector3(Random.Range(b.min.x, b.max.x), Random.Range(b.min.y, b.max.y), Random.Range(b.min.z, b.max.z));
	}

	public class HSVColor {
		float h, s, v, a;

		/// <param name="h">The hue in degrees.</param>
		public HSVColor(float h, float s, float v, float a) {
			this.h = h;
			this.s = s;
			this.v = v;
			this.a = a;
		}

		public Color ToRGB() {
			// The hue is wrapped into 0 to 360 even when negative: -60 gives 300, which is sector
			// 5, where x equals chroma and the default case yields magenta.
			float sector = (h % 360 + 360) % 360 / 60f;
			float chroma = v * s;
			float x = chroma * (1 - Mathf.Abs(sector % 2 - 1));
			float m = v - chroma;
			float r = 0, g = 0, b = 0;
			switch ((int) sector) {
				case 0: r = chroma; g = x; break;
				case 1: r = x; g = chroma; break;
				case 2: g = chroma; b = x; break;
				case 3: g = x; b = chroma; break;
				case 4: r = x; b = chroma; break;
				default: r = chroma; b = x; break;
			}
			return new Color(r + m, g + m, b + m, a);
		}
	}
}
