/*
 * Shows a numeric counter with a scrolling change. SetStaticText writes the visible first text at
 * once. SetAnimationText loads the second text, and StartAnimation scrolls both upwards by a fixed
 * 4 units per frame until the shift exceeds the first text's height. At that point the first text
 * takes the second's value and colour and both snap back to their original places.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Slot
{
    public class TabloidManager : MonoBehaviour
    {
        const float flowSpeed = 4f;

        [SerializeField]
        private RectTransform firstTextRt;
        [SerializeField]
        private RectTransform secondTextRt;

        [SerializeField]
        private Text firstText;
        [SerializeField]
        private Text secondText;

        private bool isAnimation;

        private float flow;

        private Vector2 pos1;
        private Vector2 pos2;

        void Start()
        {
            Init();
        }

        void Init()
        {
            isAnimation = false;
            pos1 = firstTextRt.anchoredPosition;
            pos2 = secondTextRt.anchoredPosition;
            flow = 0;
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
            // For example, a height of 40 shifts the texts in steps of 4 until the flow passes 40.
            // The same call that ends the scroll redraws both texts at their starting positions.
            if (flow > firstTextRt.rect.height)
            {
                isAnimation = false;
                firstText.text = secondText.text;
                firstText.color = secondText.color;
                flow = 0;
            }

            firstTextRt.anchoredPosition = new Vector2(pos1.x, pos1.y + flow);
            secondTextRt.anchoredPosition = new Vector2(pos2.x, pos2.y + flow);
            flow += flowSpeed;
        }

        public void SetStaticText(string str, Color col)
        {
            str = CutDigitFloat(str);
            firstText.text = str;
            firstText.color = col;
        }

        public void SetAnimationText(string str, Color col)
        {
            str = CutDigitFloat(str);
            secondText.text = str;
            secondText.color = col;
        }

        public void StartAnimation()
        {
            isAnimation = true;
        }

        /// <summary>
        /// Truncates, without rounding, to two decimals using the current culture's separator,
        /// matching float.ToString. For example, "12.3456" becomes "12.34", while "12.5" stays
        /// unchanged.
        /// </summary>
        private string CutDigitFloat(string str)
        {
            int indOfPoint = 0;
            indOfPoint = str.IndexOf(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
            if (indOfPoint > 0 && str.Length - indOfPoint > 3)
            {
                str = str.Remove(indOfPoint + 3);
            }
            return str;
        }
    }
}
