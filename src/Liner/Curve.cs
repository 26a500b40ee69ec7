/*
 * Evaluates cubic and quadratic Bezier curves at parameter t, using u = 1 - t as the weight of the
 * start point.
 */
using UnityEngine;

namespace Liner{
	public static class Curve {
		
		public static Vector3 CalculateBezier (Vector3 p0, Vector3 p1, Vector3 cp0, Vector3 cp1, float t) {

			float u = 1f - t;
			return u * u * u * p0 + 3f * u * u * t * cp0 + 3f * u * t * t * cp1 + t * t * t * p1;
		}

		/// <summary>
		/// The quadratic sum is a Vector3, and returning it as Vector2 drops z.
		/// </summary>
		public static Vector2 CalculateBezier (Vector3 p0, Vector3 p1, Vector3 cp0, float t) {
			float u = 1f - t;
			return (u * u * p0 + 2f * u * t * cp0 + t * t * p1);
		}
	}
}
