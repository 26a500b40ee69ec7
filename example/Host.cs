// Does the engine's part of starting the game: loads the first scene, runs the frames, presses the
// buttons that are on screen and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Liner;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	public static partial class Host
	{
		public const float Frame = 1f / 60;

		static readonly Dictionary<string, KeyValuePair<GameObject, Action>> buttons = new Dictionary<string, KeyValuePair<GameObject, Action>>();
		static readonly Dictionary<string, GameObject> covers = new Dictionary<string, GameObject>();
		static bool loaded;
		static EventSystem events;

		/// <summary>
		/// Presses a button in the Update phase, after every pending Start, as Unity's event system
		/// does.
		/// </summary>
		class EventSystem : MonoBehaviour
		{
			public Action press;

			void Update()
			{
				Action pressed = press;
				press = null;
				if (pressed != null)
					pressed();
			}
		}

		/// <summary>
		/// Registers the prefabs, then loads the Logo scene in one frame.
		/// </summary>
		public static void Start()
		{
			if (events == null)
			{
				RegisterPrefabs();
				SceneManager.sceneLoaded += Build;
				events = new GameObject("EventSystem").AddComponent<EventSystem>();
				UnityEngine.Object.DontDestroyOnLoad(events);
			}
			SceneManager.LoadScene("Logo");
			Step();
		}

		/// <summary>
		/// Runs a frame; when it loads a scene, runs the scene's first frame too, so that what the
		/// player sees next has started.
		/// </summary>
		static void Step()
		{
			loaded = false;
			Engine.RunFrame(Frame);
			if (loaded)
				Engine.RunFrame(Frame);
		}

		public static string Command(string line)
		{
			string[] words = line.Trim().Split(' ', 2);
			float seconds;
			if (words[0] == "click" && words.Length == 2)
				return Click(words[1]);
			if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			{
				Wait(seconds);
				return "";
			}
			if (words[0] == "show" && words.Length == 1)
				return Show();
			return "unknown command: " + line.Trim();
		}

		/// <summary>
		/// Presses the button in the next frame if its object is on screen and nothing covers it.
		/// </summary>
		public static string Click(string name)
		{
			KeyValuePair<GameObject, Action> button;
			if (!buttons.TryGetValue(name, out button) || button.Key == null || !button.Key.activeInHierarchy)
				return "the button " + name + " is not on screen";
			if (covers[name] != null && covers[name].activeInHierarchy)
				return "the button " + name + " is covered";
			events.press = button.Value;
			Step();
			return "";
		}

		public static void Wait(float seconds)
		{
			for (int frame = (int)Math.Round(seconds / Frame); frame > 0; frame--)
				Step();
		}

		/// <summary>
		/// The scene's name, its texts, its images, the reels and the pay lines drawn.
		/// </summary>
		public static string Show()
		{
			StringBuilder screen = new StringBuilder("scene: " + SceneManager.GetActiveScene().name + "\n");
			foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(text => text.gameObject.activeInHierarchy && !string.IsNullOrEmpty(text.text)))
				screen.Append(text.name + ": " + text.text.Replace("\n", ", ") + "\n");
			foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>().Where(image => image.gameObject.activeInHierarchy && image.sprite != null && image.sprite != ImageSettings.Instance.transparency && !reelImages.Contains(image)))
				screen.Append(image.name + ": " + image.sprite.name + "\n");
			if (reelImages.Length > 0 && reelImages[0] != null)
			{
				for (int row = 0; row < Slot.SlotManager.ROW; row++)
				{
					for (int reel = 0; reel < Slot.SlotMachine.MAX_REEL; reel++)
						screen.Append(reelImages[reel * Slot.SlotManager.ROW + row].sprite.name.PadRight(14));
					screen.Append("\n");
				}
			}
			foreach (UIMeshLine line in UnityEngine.Object.FindObjectsOfType<UIMeshLine>().Where(line => line.points.Count > 0))
				screen.Append("pay line " + line.color + ": " + string.Join(" ", line.points.Select(point => point.point)) + "\n");
			return screen.ToString().TrimEnd();
		}

		/// <summary>
		/// Sets a serialized field, as Unity's loader does.
		/// </summary>
		public static T Set<T>(T component, string field, object value)
		{
			component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
			return component;
		}

		public static GameObject Ui(string name, Transform parent, float width = 100, float height = 100, float x = 0, float y = 0)
		{
			GameObject obj = new GameObject(name, typeof(RectTransform));
			RectTransform rt = (RectTransform)obj.transform;
			rt.SetParent(parent);
			rt.sizeDelta = new Vector2(width, height);
			rt.anchoredPosition = new Vector2(x, y);
			return obj;
		}

		static Text Label(string name, Transform parent, float x = 0, float y = 0)
		{
			return Ui(name, parent, 200, 40, x, y).AddComponent<Text>();
		}

		static Image Picture(string name, Transform parent, Sprite sprite, float x = 0, float y = 0)
		{
			Image image = Ui(name, parent, 100, 100, x, y).AddComponent<Image>();
			image.sprite = sprite;
			return image;
		}

		static Sprite Art(string name)
		{
			return new Sprite { name = name };
		}

		static void Button(string name, GameObject obj, Action press, GameObject cover = null)
		{
			buttons[name] = new KeyValuePair<GameObject, Action>(obj, press);
			covers[name] = cover;
		}
	}
}
