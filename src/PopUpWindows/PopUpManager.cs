/*
 * Manages pop-up windows through a single PopUpManager. On first access it instantiates the
 * "PopUpWindow" prefab from Resources and keeps the PopUpManager found among the prefab's
 * children. All showing and closing goes through the serialized PopUpAnimator. ShowWheel and
 * ShowPayoutsTable take a prefab from WindowSettings and first check that its window is not
 * already shown. They then spawn a copy under holder and animate it in from below.
 */
using UnityEngine;
using System;

namespace PopUpWindows
{
    public class PopUpManager : MonoBehaviour
    {
        [SerializeField]
        private RectTransform holder;
        [SerializeField]
        private PopUpAnimator animator;

        private static PopUpManager _instance = null;
        public static PopUpManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject preParent = (GameObject)Resources.Load("PopUpWindow");
                    GameObject prefParent = (GameObject)Instantiate(preParent);
                    _instance = prefParent.GetComponentInChildren<PopUpManager>();
                }
                return _instance;
            }
        }
        public void Show(GameObject origin, PopUpAnimator.Direction direction, Action callback)
        {
            animator.Show(origin, direction, callback);
        }

        public void Close()
        {
            animator.CloseLastWindow();
        }

        private GameObject SpawnPref(GameObject pref, RectTransform holderRT)
        {
            GameObject wheelPref = (GameObject)Instantiate(pref);
            // Instantiate gives the copy a "(Clone)" suffix, so this line restores the prefab's
            // own name.
            wheelPref.name = pref.name;
            wheelPref.transform.SetParent(holderRT);
            return wheelPref;
        }

        public void ShowWheel(Action callback)
        {
            GameObject prefWheel = WindowSettings.Instance.WheelPref;
            if (animator.IsPresentWindowInPopUp(prefWheel) == false)
            {
                // Only one copy of each window is shown at a time. A repeated call while the
                // window is present does nothing, and this method never invokes its callback.
                animator.Show(SpawnPref(prefWheel, holder), PopUpAnimator.Direction.FromDown, callback);
            }
        }
        public void ShowPayoutsTable()
        {
            GameObject prefWheel = WindowSettings.Instance.PayoutsTablePref;
            if (animator.IsPresentWindowInPopUp(prefWheel) == false)
            {
                animator.Show(SpawnPref(prefWheel, holder), PopUpAnimator.Direction.FromDown, null);
            }
        }
    }
}
