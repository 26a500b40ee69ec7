/*
 * Draws a line as a UI mesh. OnPopulateMesh flattens the points into a path, adding nine Bezier
 * samples between any pair where either end asks for a curve. It then emits one quad of the set
 * width for each pair of neighbouring path points. Recalculate marks the vertices dirty so the
 * mesh is built again after the points change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Liner
{
	/// <summary>
	/// A strip of the given width through the points, in color. A segment whose start point has
	/// isNextCurve or whose end point has isPrvCurve follows a Bezier curve through those handles.
	/// </summary>
	public class UIMeshLine : MaskableGraphic
	{
		const int curveSteps = 10;

		public List<LinePoint> points = new List<LinePoint>();

		[SerializeField] private float width = 4f;

		public void Recalculate()
		{
			SetVerticesDirty();
		}

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			List<Vector2> path = new List<Vector2>();
			for (int i = 0; i < points.Count; i++)
			{
				LinePoint start = points[i];
				path.Add(start.point);
				// A handle missing on one side falls back to that end point itself.
				if (i + 1 < points.Count && (start.isNextCurve || points[i + 1].isPrvCurve))
				{
					LinePoint end = points[i + 1];
					Vector2 handle0 = start.isNextCurve ? start.nextCurvePoint : start.point;
					Vector2 handle1 = end.isPrvCurve ? end.prvCurvePoint : end.point;
					for (int step = 1; step < curveSteps; step++)
					{
						path.Add(Curve.CalculateBezier(start.point, end.point, handle0, handle1, (float)step / curveSteps));
					}
				}
			}
			// Fewer than two path points give no segments and an empty mesh.
			for (int i = 0; i + 1 < path.Count; i++)
			{
				AddSegment(vh, path[i], path[i + 1]);
			}
		}

		private void AddSegment(VertexHelper vh, Vector2 from, Vector2 to)
		{
			Vector2 direction = (to - from).normalized;
			Vector2 side = new Vector2(-direction.y, direction.x) * (width / 2);
			int first = vh.currentVertCount;
			vh.AddVert(Vertex(from - side));
			vh.AddVert(Vertex(from + side));
			vh.AddVert(Vertex(to + side));
			vh.AddVert(Vertex(to - side));
			vh.AddTriangle(first, first + 1, first + 2);
			vh.AddTriangle(first + 2, first + 3, first);
		}

		private UIVertex Vertex(Vector2 position)
		{
			UIVertex vertex = new UIVertex();
			vertex.position = position;
			vertex.color = color;
			return vertex;
		}
	}
}
