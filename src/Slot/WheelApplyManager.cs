/*
 * Shows an info object for textTime seconds, then opens the wheel pop-up with the callback given
 * to Init. Run starts the timer, and Update counts it only after Init. Because Start clears
 * isInited, Init takes effect only when called after Start.
 */
using UnityEngine;

namespace Slot
{
    public class WheelApplyManager : MonoBehaviour {
        [SerializeField] private GameObject infoObj;
        [SerializeField] private float textTime;

        private bool isInited;
        private bool isAnimating;
        private float workTimer;
        private System.Action func;
        private void Start() {
            isInited = false;
            isAnimating = false;

            workTimer = 0.0f;

            infoObj.SetActive(false);
        }

        private void Update() {
            if (isInited && isAnimating) {
                workTimer += Time.deltaTime;
                // Hiding first stops the timer, so the wheel opens once per Run.
                if (workTimer > textTime) {
                    HideText();
                    PopUpWindows.PopUpManager.Instance.ShowWheel(func);
                }
            }
        }

        private void HideText() {
            infoObj.SetActive(false);
            isAnimating = false;
            workTimer = 0.0f;
        }
        public void Init(System.Action func) {
            this.func = func;
            this.isInited = true;
        }
        public void Run() {
            infoObj.SetActive(true);
            isAnimating = true;
            workTimer = 0.0f;
        }
    }
}
