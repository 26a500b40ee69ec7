/*
 * Holds a path point with an optional control point on each side, each stored as an offset from
 * the point.
 */
using UnityEngine;

namespace Liner
{
	public class LinePoint 
	{
		public Vector2 point;

		public bool isNextCurve = false;
		public Vector2 nextCurveOffset;

		public bool isPrvCurve = false;
		public Vector2 prvCurveOffset;

		public Vector2 nextCurvePoint {
			get{ return nextCurveOffset + point; }
			// The setter turns an absolute position into an offset, so a later change to point
			// carries the control point along.
			set{ nextCurveOffset = value - point; }
		}

		public Vector2 prvCurvePoint {
			get{ return prvCurveOffset + point; }
			set{ prvCurveOffset = value - point; }
		}

	}
}
