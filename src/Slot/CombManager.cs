/*
 * Animates the winning combinations on the 5-reel by 4-row grid. Init supplies the combination
 * list and Run starts playback. Update then shows every combination at once for showAllTime,
 * clears the grid, and shows each combination alone for ShowOneTime. After that, ShowDone resets
 * the state and calls the callback. ShowComb draws a line through the plate centres for pay-line
 * wins and recolours the winning plates. Clear wipes both between steps, and a tap jumps straight
 * to the end.
 */
using UnityEngine;
using System.Collections.Generic;
using Liner;
using UnityEngine.UI;

namespace Slot
{
    public class CombManager : MonoBehaviour
    {
        /// <summary>
        /// Plates are stored reel by reel, so a cell's index is reel * ROW + row. For example, reel
        /// 2, row 3 gives index 11.
        /// </summary>
        const int REEL = 5;
        const int ROW = 4;

        enum Stage { None, All, EachOne }
        Stage stage;

        [SerializeField]
        private UIMeshLine[] meshLine;
        [SerializeField]
        private GameObject tapObj;

        [SerializeField]
        private RectTransform[] plateRT;
        [SerializeField]
        private Image[] plateImage;

        /// <summary>
        /// Set only by Init, so Update does nothing until a combination list has been supplied.
        /// </summary>
        private bool isInit;
        private bool isAnimation;

        private List<CombData> combs;
        private int lastComb;

        private System.Action Callback;

        private int currentCombinationIndex;

        /// <summary>
        /// A value of exactly 0 marks the first frame of a step, when drawing happens; after that
        /// the value accumulates frame time.
        /// </summary>
        private float workTime;

        private void Start()
        {
            // ShowDone also calls this method to reset. It leaves isInit and the stored list
            // untouched, so the previous Init stays in effect.
            stage = Stage.None;
            Clear();
            isAnimation = false;
            tapObj.SetActive(false);
            currentCombinationIndex = 0;
            workTime = 0;
        }

        private void Update()
        {
            if (isInit)
            {
                if (isAnimation == true)
                {
                    float dt = Time.deltaTime;
                    switch (stage)
                    {
                        case Stage.None:
                            break;
                        case Stage.All:
                            UpdateShowAll(dt);
                            break;
                        case Stage.EachOne:
                            UpdateShowComb(dt);
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        private void UpdateShowAll(float time)
        {
            // Work code
            if (workTime.Equals(0))
            {
                // ShowComb returns early for indices at or beyond meshLine.Length, so only as many
                // combinations as there are mesh lines get drawn.
                for (int i = 0; i < lastComb; i++)
                {
                    ShowComb(i);
                }
            }

            // Time management
            workTime += time;
            if (workTime > GameSettings.Instance.showAllTime)
            {
                Clear();
                workTime = 0;
                stage = Stage.EachOne;

                // With no combinations there is none to show one by one, so the sequence ends here.
                if (lastComb.Equals(0))
                {
                    ShowDone();
                }
            }
        }

        private void UpdateShowComb(float time)
        {
            // Work code
            if (workTime.Equals(0))
            {
                ShowComb(currentCombinationIndex);
            }

            // Time management
            workTime += time;
            if (workTime > GameSettings.Instance.ShowOneTime)
            {
                Clear();
                workTime = 0;
                // The index grows by one from 0, so the Equals test below is hit exactly when
                // every combination has had its turn.
                currentCombinationIndex++;

                // After the last combination has been shown, the sequence ends.
                if (currentCombinationIndex.Equals(lastComb))
                {
                    workTime = 0;
                    ShowDone();
                }
            }
        }

        private void ShowComb(int index)
        {
            if (index >= meshLine.Length)
            {
                return;
            }

            var comb = combs[index];
            bool isScatter = comb.Type.Equals(CombData.CombType.Scatter);

            int ringIndex = Random.Range(0, ImageSettings.Instance.lineColor.Length); // Randomize
            // The second colour is the random one's neighbour with wrap-around. For example, with
            // 4 colours a pick of 3 gives a neighbour of 0.
            int ringIndexNext = ringIndex + 1;

            if (ringIndexNext.Equals(ImageSettings.Instance.lineColor.Length))
            {
                ringIndexNext = 0;
            }

            // If comb is not scatter then draw the frame

            if (isScatter == false)
            {
                for (int i = 0; i < REEL; i++)
                {
                    // comb.Line[i] is the row the pay line crosses on reel i.
                    var index2 = i * ROW + comb.Line[i];
                    var p = new LinePoint();
                    var tmp = plateRT[index2].anchoredPosition;
                    var width = plateRT[index2].rect.width / 2;
                    var height = plateRT[index2].rect.height / 2;
                    // Adds half the rect's width and height to its anchored position, which lands
                    // on the plate centre when the pivot is at the lower-left corner.
                    var point = new Vector2(tmp.x + width, tmp.y + height);
                    p.point = point;
                    meshLine[index].points.Add(p);
                }
                meshLine[index].color = ImageSettings.Instance.lineColor[ringIndex];
                meshLine[index].Recalculate();
            }

            // Paint winner items

            for (int i = 0; i < REEL; i++)
            {
                var posIndex = comb.Position[i];
                // A value of -1 marks a reel that takes no part in this win.
                if (posIndex.Equals(-1) == false)
                {
                    int index2 = i * ROW + posIndex;
                    Sprite sprite;
                    // Positions at or above doubleMarker belong to the second 21 of a Double21
                    // line, so they get the neighbouring colour and have the marker subtracted.
                    // For example, reel 1, row 2 stored as 102 gives 1*4+102 = 106, which becomes
                    // plate 6.
                    if (index2 < LineDetector.doubleMarker)
                    {
                        sprite = ImageSettings.Instance.plate[ringIndex];
                    }
                    else
                    {
                        sprite = ImageSettings.Instance.plate[ringIndexNext];
                        index2 -= LineDetector.doubleMarker;
                    }

                    plateImage[index2].sprite = sprite;
                }
            }

            Sound.Instance.PlayClean();
        }

        private void Clear()
        {
            foreach (var mesh in meshLine)
            {
                mesh.points.Clear();
                mesh.Recalculate();
            }

            foreach (var image in plateImage)
            {
                image.sprite = ImageSettings.Instance.transparency;
            }
        }

        private void ShowDone()
        {
            Start();
            // State is reset before the callback runs, so the callback can call Init and Run again
            // right away.
            Callback();
        }

        public void Init(List<CombData> combs)
        {
            this.combs = combs;
            lastComb = combs.Count;
            isInit = true;
        }

        public void Run(System.Action callback)
        {
            Callback = callback;
            // The tap area is shown only while playback runs; Start hides it again.
            tapObj.SetActive(true);
            stage = Stage.All;
            isAnimation = true;
        }

        public void OnTap()
        {
            ShowDone();
        }
    }
}
