/*
 * Shows a text badge that grows in and then flies to a destination. Run activates flyObj and
 * starts the scaling stage. Update then advances a single timer that each stage resets when it
 * ends. The badge scales up, moves to destinRt while shrinking, and is finally put back at its
 * start position and hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Slot
{
    public class FlyManager : MonoBehaviour
    {
        enum Stage { None, Scaling, Flying }
        [SerializeField]
        private GameObject flyObj;
        [SerializeField]
        private RectTransform flyRt;
        [SerializeField]
        private RectTransform destinRt;

        [SerializeField]
        private Text flyText;

        /// <summary>
        /// This is the badge's home position, captured once in Start and restored by StopFly after
        /// every flight.
        /// </summary>
        private Vector2 oldFlyPos;

        private Stage stage;

        private float timer;

        private void Start()
        {
            oldFlyPos = flyRt.anchoredPosition;
            Clear();
        }

        private void Clear()
        {
            flyRt.localScale = Vector2.zero;
            flyObj.SetActive(false);
            stage = Stage.None;
            timer = 0;
        }

        private void Update()
        {
            // The timer advances even while idle; Run sets it back to 0 before use.
            timer += Time.deltaTime;

            switch (stage)
            {
                case Stage.None:
                    break;
                case Stage.Scaling:
                    Appear();
                    break;
                case Stage.Flying:
                    Fly();
                    break;

                default:
                    break;
            }
        }

        private void Appear()
        {
            // The scale grows linearly until the timer passes half a second and then jumps
            // straight to full size. Setting the timer to exactly 1 is what lets the Equals test
            // below succeed.
            if (timer > 0.5f)
            {
                timer = 1;
            }

            flyRt.localScale = new Vector2(timer, timer);

            if (timer.Equals(1f))
            {
                stage = Stage.Flying;
                timer = 0;
            }
        }

        private void Fly()
        {
            // Clamping to exactly 1 ends the flight after one second and makes the Equals check
            // below reliable.
            if (timer > 1)
            {
                timer = 1;
            }

            flyRt.anchoredPosition = Vector2.Lerp(oldFlyPos, destinRt.anchoredPosition, timer);           
            // The scale falls linearly from 1 to 0.4 over the flight; at a timer of 0.5, for
            // example, it is 0.7.
            flyRt.localScale = new Vector2(1 - timer * .6f, 1 - timer * .6f);

            if (timer.Equals(1f))
            {
                StopFly();
            }
        }

        private void StopFly()
        {
            flyRt.anchoredPosition = oldFlyPos;
            Clear();

        }

        public void Run()
        {
            flyObj.SetActive(true);
            stage = Stage.Scaling;
            timer = 0;
        }

        public void SetText(string text)
        {
            flyText.text = text;
        }
    }
}
