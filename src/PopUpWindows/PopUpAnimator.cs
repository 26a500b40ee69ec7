using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PopUpWindows
{
	/// <summary>
	/// Slides pop-up windows in and out, and holds the open ones in the order they were shown.
	/// </summary>
	public class PopUpAnimator : MonoBehaviour
	{
		public enum Direction
		{
			FromDown
		}

		[SerializeField]
		private float slideTime;

		private List<PopUpData> windows = new List<PopUpData>();

		/// <summary>
		/// Places the window just below this animator's visible area, then slides it to the centre.
		/// FromDown is the only direction.
		/// </summary>
		public void Show(GameObject origin, Direction direction, Action callback)
		{
			Vector2 below = new Vector2(0, -GetComponent<RectTransform>().rect.height);
			PopUpData data = new PopUpData(origin, below, callback);
			windows.Add(data);
			data.SetInitPositionTransform();
			StartCoroutine(Slide(data, data.Position, Vector2.zero, data.SetZeroPositionTransform));
		}

		/// <summary>
		/// Slides the newest window back out, then destroys it and calls its callback, if any.
		/// </summary>
		public void CloseLastWindow()
		{
			if (windows.Count == 0)
				return;
			PopUpData data = windows[windows.Count - 1];
			windows.RemoveAt(windows.Count - 1);
			StartCoroutine(Slide(data, Vector2.zero, data.Position, () =>
			{
				Destroy(data.Obj);
				if (data.Callback != null)
					data.Callback();
			}));
		}

		public bool IsPresentWindowInPopUp(GameObject prefab)
		{
			return windows.Exists(data => data.Obj.name == prefab.name);
		}

		private IEnumerator Slide(PopUpData data, Vector2 from, Vector2 to, Action done)
		{
			for (float passed = 0; passed < slideTime; passed += Time.deltaTime)
			{
				data.RT.localPosition = Vector2.Lerp(from, to, passed / slideTime);
				yield return null;
			}
			done();
		}
	}
}
