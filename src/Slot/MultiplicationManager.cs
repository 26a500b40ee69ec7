/*
 * Shows a multiplier picture and animates it to a destination. SetMultiplication activates the
 * object with the sprite at the given index, and StartAnimation begins the motion. Update scales
 * the image up over about one second while moving it from oldPos to winDestRt over about two
 * seconds. The object is then hidden and the state reset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Slot
{
    public class MultiplicationManager : MonoBehaviour
    {
        const float flowSpeed = 0.5f;
        const float appearSpeed = 1;

        [SerializeField]
        private GameObject winGO;
        [SerializeField]
        private RectTransform winRt;
        [SerializeField]
        private Image winImg;
        [SerializeField]
        private RectTransform winDestRt;
        [SerializeField]
        private Sprite[] winSprite;

        /// <summary>
        /// Init always resets this to Vector2.zero, so every flight starts at the anchored origin.
        /// </summary>
        private Vector2 oldPos;

        private float deltatimeForAppear;
        private float deltatimeForFlow;

        private bool isAnimation;

        private void Start()
        {
            Init();
        }

        private void Init()
        {
            isAnimation = false;
            deltatimeForAppear = 0;
            deltatimeForFlow = 0;
            oldPos = Vector2.zero;
        }

        void Update()
        {
            if (isAnimation)
            {
                Animation();
            }
        }

        private void Animation()
        {
            deltatimeForAppear += Time.deltaTime * appearSpeed;
            if (deltatimeForAppear > 1)
            {
                // Clamping stops the scale at full size; the flight still runs for twice as long,
                // since flowSpeed is half of appearSpeed.
                deltatimeForAppear = 1;
            }
            winRt.localScale = new Vector2(deltatimeForAppear, deltatimeForAppear);

            deltatimeForFlow += Time.deltaTime * flowSpeed;
            // Vector2.Lerp clamps its factor to 1, so the final frame sits exactly on the
            // destination before StopAnimation hides it.
            var currentPos = Vector2.Lerp(oldPos, winDestRt.anchoredPosition, deltatimeForFlow);
            winRt.anchoredPosition = currentPos;
            if (deltatimeForFlow >= 1)
            {
                StopAnimation();
            }
        }

        private void StopAnimation()
        {
            winGO.SetActive(false);
            Init();
        }

        public void SetMultiplication(int value)
        {
            winGO.SetActive(true);
            winImg.sprite = winSprite[value];
        }

        public void StartAnimation()
        {
            isAnimation = true;
        }
    }
}
