// A stand-in for the Unity engine: objects, game objects, components and transforms, as far as
// the game and its host use them. Objects live in the engine's scene lists until destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>
		/// Builds a new live copy of a prefab that the host registered with Resources.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject prefab = (GameObject)original;
			GameObject copy = prefab.build();
			copy.name = prefab.name + "(Clone)";
			return copy;
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Engine.toDestroy.Add(obj);
		}

		/// <summary>
		/// Keeps the root object of the target, with all below it, across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			Transform root = target is Component ? ((Component)target).transform : ((GameObject)target).transform;
			while (root.parent != null)
				root = root.parent;
			root.gameObject.keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.components.OfType<T>().ToArray();
		}

		static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly Func<GameObject> build;
		internal bool keep;
		bool active = true;

		/// <summary>
		/// A new live object; its transform is a RectTransform when that type is listed.
		/// </summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type type in components.Where(type => type != typeof(RectTransform)))
				AddComponent(type);
		}

		internal GameObject(string name, Func<GameObject> build)
		{
			this.name = name;
			this.build = build;
		}

		public Transform transform { get; private set; }

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			Engine.components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.children.Count; i++)
				found = transform.children[i].gameObject.GetComponentInChildren<T>();
			return found;
		}

		/// <summary>
		/// The first active object of that name, in creation order.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(obj => obj.name == name && obj.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		/// <summary>
		/// Runs the routine to its first yield now, then steps it once a frame.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Routine running = new Engine.Routine(this, routine);
			if (running.Advance())
				Engine.routines.Add(running);
		}
	}

	public class ScriptableObject : Object
	{
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
		}

		public void SetParent(Transform parent)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = parent;
			if (parent != null)
				parent.children.Add(this);
		}
	}

	/// <summary>
	/// Anchored at its parent's centre with its pivot in the middle, so the anchored position is
	/// the local one and the rect is sizeDelta around the pivot.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect
		{
			get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
		}
	}
}
