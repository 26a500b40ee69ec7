// A stand-in for the Unity engine: the frame loop, time, coroutines and scene loading. The host
// calls Engine.RunFrame once a frame, as Unity's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly List<Routine> routines = new List<Routine>();

		/// <summary>
		/// One frame: Awake, then Start, for the behaviours not started yet, Update, coroutines,
		/// graphics rebuilds, then the destroys and a pending scene load.
		/// </summary>
		public static void RunFrame(float seconds)
		{
			Time.deltaTime = seconds;
			List<Routine> running = routines.ToList();
			List<MonoBehaviour> behaviours = components.OfType<MonoBehaviour>().ToList();
			// As in Unity, Awake runs on an active object even if the behaviour is disabled.
			foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => !behaviour.awoken && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy))
			{
				behaviour.awoken = true;
				Call(behaviour, "Awake");
			}
			foreach (MonoBehaviour behaviour in behaviours.Where(IsRunning))
			{
				if (!behaviour.started)
				{
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => behaviour.started && IsRunning(behaviour)))
				Call(behaviour, "Update");
			foreach (Routine routine in running)
				routine.Step(seconds);
			foreach (UI.Graphic graphic in components.OfType<UI.Graphic>().ToList())
			{
				if (graphic.dirty && graphic.gameObject.activeInHierarchy)
					graphic.Rebuild();
			}
			foreach (Object obj in toDestroy.ToList())
				Remove(obj);
			toDestroy.Clear();
			if (SceneManager.pending != null)
			{
				foreach (GameObject obj in objects.Where(obj => obj.transform.parent == null && !obj.keep).ToList())
					Remove(obj);
				SceneManager.Load();
			}
		}

		static bool IsRunning(MonoBehaviour behaviour)
		{
			return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		static void Call(MonoBehaviour behaviour, string method)
		{
			MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			if (info != null)
				info.Invoke(behaviour, null);
		}

		static void Remove(Object obj)
		{
			if (obj.destroyed)
				return;
			obj.destroyed = true;
			if (obj is GameObject gameObject)
			{
				foreach (Transform child in gameObject.transform.children.ToList())
					Remove(child.gameObject);
				foreach (Component component in gameObject.components)
				{
					component.destroyed = true;
					components.Remove(component);
				}
				gameObject.transform.SetParent(null);
				objects.Remove(gameObject);
				return;
			}
			Component removed = (Component)obj;
			removed.gameObject.components.Remove(removed);
			components.Remove(removed);
		}

		internal class Routine
		{
			readonly MonoBehaviour owner;
			readonly IEnumerator body;
			float wait;

			public Routine(MonoBehaviour owner, IEnumerator body)
			{
				this.owner = owner;
				this.body = body;
			}

			public bool Advance()
			{
				if (!body.MoveNext())
					return false;
				WaitForSeconds delay = body.Current as WaitForSeconds;
				wait = delay == null ? 0 : delay.seconds;
				return true;
			}

			/// <summary>
			/// A routine ends with its owner, or when its object is deactivated, as in Unity.
			/// </summary>
			public void Step(float seconds)
			{
				wait -= seconds;
				if (owner.destroyed || !owner.gameObject.activeInHierarchy || (wait <= 0 && !Advance()))
					routines.Remove(this);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		/// <summary>
		/// From min up to but not including max.
		/// </summary>
		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}

		/// <summary>
		/// From min up to and including max.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (float)(generator.Next() / (double)(int.MaxValue - 1)) * (max - min);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		internal static string pending;
		static Scene active;

		/// <summary>
		/// Raised when a load is carried out, for the host to build the scene's objects.
		/// </summary>
		public static event Action<Scene> sceneLoaded;

		/// <summary>
		/// At the end of the frame every object not kept by DontDestroyOnLoad goes, then the new
		/// scene is raised.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			pending = sceneName;
		}

		public static Scene GetActiveScene()
		{
			return active;
		}

		internal static void Load()
		{
			active = new Scene { name = pending };
			pending = null;
			if (sceneLoaded != null)
				sceneLoaded(active);
		}
	}
}
