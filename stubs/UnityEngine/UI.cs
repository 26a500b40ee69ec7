// A stand-in for the Unity engine's UI: graphics keep the mesh of their last rebuild in place of a
// renderer, and mesh effects modify it as Unity's canvas update does.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		internal bool dirty = true;
		Color graphicColor = Color.white;

		public virtual Color color
		{
			get { return graphicColor; }
			set
			{
				graphicColor = value;
				SetVerticesDirty();
			}
		}

		public RectTransform rectTransform
		{
			get { return (RectTransform)transform; }
		}

		/// <summary>
		/// The vertices of the last rebuild, as the renderer would receive them.
		/// </summary>
		public VertexHelper mesh { get; private set; }

		public virtual void SetVerticesDirty()
		{
			dirty = true;
		}

		/// <summary>
		/// One quad over the rect, in the graphic's colour.
		/// </summary>
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			Rect r = rectTransform.rect;
			vh.Clear();
			vh.AddVert(new UIVertex { position = new Vector3(r.x, r.y, 0), color = color });
			vh.AddVert(new UIVertex { position = new Vector3(r.x, r.y + r.height, 0), color = color });
			vh.AddVert(new UIVertex { position = new Vector3(r.x + r.width, r.y + r.height, 0), color = color });
			vh.AddVert(new UIVertex { position = new Vector3(r.x + r.width, r.y, 0), color = color });
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
		}

		internal void Rebuild()
		{
			dirty = false;
			VertexHelper vh = new VertexHelper();
			OnPopulateMesh(vh);
			foreach (BaseMeshEffect effect in gameObject.components.OfType<BaseMeshEffect>().Where(effect => effect.IsActive()))
				effect.ModifyMesh(vh);
			mesh = vh;
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class ScrollRect : MonoBehaviour
	{
		public float horizontalNormalizedPosition;
	}

	public abstract class BaseMeshEffect : MonoBehaviour
	{
		public bool IsActive()
		{
			return enabled && gameObject.activeInHierarchy;
		}

		public abstract void ModifyMesh(VertexHelper vh);
	}

	public class VertexHelper
	{
		readonly List<UIVertex> vertices = new List<UIVertex>();
		readonly List<int> indices = new List<int>();

		public int currentVertCount
		{
			get { return vertices.Count; }
		}

		public void Clear()
		{
			vertices.Clear();
			indices.Clear();
		}

		public void AddVert(UIVertex v)
		{
			vertices.Add(v);
		}

		public void AddTriangle(int idx0, int idx1, int idx2)
		{
			indices.Add(idx0);
			indices.Add(idx1);
			indices.Add(idx2);
		}

		public void PopulateUIVertex(ref UIVertex vertex, int i)
		{
			vertex = vertices[i];
		}

		public void SetUIVertex(UIVertex vertex, int i)
		{
			vertices[i] = vertex;
		}

		/// <summary>
		/// The triangle list: each triangle's three vertices in turn.
		/// </summary>
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			stream.AddRange(indices.Select(i => vertices[i]));
		}
	}
}
