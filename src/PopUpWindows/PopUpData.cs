/*
 * Bundles a popup object with its RectTransform, a target local position and a callback; each Set
 * method resets scale to one and sizeDelta to zero, placing the popup at the stored position or at
 * the origin.
 */
using UnityEngine;
using System;

namespace PopUpWindows
{
	public class PopUpData 
	{

		private GameObject obj;
		private RectTransform rt;
		private Vector2 position;
		private Action callback;

		public PopUpData(GameObject obj, Vector2 position, Action func)
		{
			this.obj = obj;
			// Fetched once here, so the object needs a RectTransform before this is built.
			this.rt = obj.GetComponent<RectTransform>();
			this.position = position;
			this.callback = func;
		}

		public GameObject Obj
		{
			get { return obj; }
		}

		public RectTransform RT
		{
			get { return rt; }
		}

		public Vector2 Position
		{
			get { return position; }
		}

		public Action Callback
		{
			get { return callback; }
		}

		public void SetInitPositionTransform()
		{
			rt.localPosition = position;
			rt.sizeDelta = Vector2.zero;
			rt.localScale = Vector3.one;
		}

		public void SetZeroPositionTransform()
		{
			rt.localPosition = Vector2.zero;
			rt.sizeDelta = Vector2.zero;
			rt.localScale = Vector3.one;
		}
		
	}
}
