/*
 * Animates the reels of a SlotMachine on screen and stops them on its stop positions one reel at a
 * time, from reel 0 upward. Init copies the start positions and draws the first frame, and Run
 * starts the per-frame loop. In that loop a shared countdown keeps all reels at normal speed.
 * After it, each reel in turn slows a few icons before its stop position and halts on it. When the
 * last reel stops, the per-spin state is reset and the callback given to Run fires. Reel positions
 * persist between spins, so each later spin starts from the previous stop.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Slot
{
    public class SlotManager : MonoBehaviour {
        /// <summary>
        /// Four plates per reel are drawn, at plate index reel * ROW + row.
        /// </summary>
        public const int ROW = 4;

        [SerializeField] private RectTransform[] plateRT;
        [SerializeField] private Image[] iconImage;

        private float iconHeight;

        private SlotMachine slotMachine;
        private System.Action Callback;

        private int[] currentPosition;
        private float[] shiftPosition;
        private bool[] isReelSlowingDown;
        private bool[] isReelFinish;

        private float oneIconTime;

        private bool isInit;
        private bool isAnimation;

        private float slotNormalSpeedTime;
        private bool isSlotSlowingDown;

        private int reelSlowing;

        private bool isFindingSlowingIcon;

        private void Awake() {
            iconHeight = plateRT[0].rect.height;

            currentPosition = new int[SlotMachine.MAX_REEL];
            shiftPosition = new float[SlotMachine.MAX_REEL];
            isReelSlowingDown = new bool[SlotMachine.MAX_REEL];
            isReelFinish = new bool[SlotMachine.MAX_REEL];

            // Seconds needed to scroll one icon at speed 1.
            oneIconTime = GameSettings.Instance.reelRollTime / SlotMachine.MAX_ITEM;

            isInit = false;
            isAnimation = false;

            slotNormalSpeedTime = GameSettings.Instance.infinityTime;
            isSlotSlowingDown = false;

            reelSlowing = 0;

            isFindingSlowingIcon = false;
        }
        /// <summary>
        /// Resets only the per-spin flags and timer. Positions stay where the reels stopped.
        /// </summary>
        private void Clear() {
            isReelFinish = new bool[SlotMachine.MAX_REEL];

            slotNormalSpeedTime = GameSettings.Instance.infinityTime;
            isSlotSlowingDown = false;
        }
        private void Update() {
            if (isInit && isAnimation) {
                float deltaTime = Time.deltaTime;

                UpdateSlowingStage(deltaTime);

                UpdateNextFrame(deltaTime);
                Show();

                if (IsSlotFinish()) {
                    isAnimation = false;
                    SlotDone();
                }
            }
        }

        private void UpdateSlowingStage(float time) {
            if (!isSlotSlowingDown) {
                slotNormalSpeedTime -= time;
                if (slotNormalSpeedTime < 0) {
                    slotNormalSpeedTime = 0;
                    isSlotSlowingDown = true;

                    reelSlowing = 0;
                    isFindingSlowingIcon = true;
                }
            }
        }
        private void UpdateNextFrame(float time) {
            for (int i = 0; i < SlotMachine.MAX_REEL; i++) {
                if (!isReelFinish[i]) {

                    float speed = isReelSlowingDown[i] ?
                        GameSettings.Instance.reelSlowSpeed :
                        GameSettings.Instance.slotSpeedValue[(int)GameSettings.Instance.slotSpeed];

                    // Scroll progress in icons for this frame, capped at one so a reel never skips
                    // a position. The equality checks below against the stop and slow-down
                    // positions rely on every position being visited.
                    float step = time * speed / oneIconTime;
                    if (step > 1) {
                        step = 1;
                    }
                    shiftPosition[i] += step;

                    if (shiftPosition[i] > 1) {
                        shiftPosition[i] -= 1;
                        currentPosition[i] = slotMachine.NextIconInReel(currentPosition[i]);
                    }

                    if (isReelSlowingDown[i] && currentPosition[i].Equals(slotMachine.FinishPos[i])) {
                        ReelStop(i);
                    }

                    // Only the reel whose turn it is can start slowing, and it does so at
                    // previousItem positions before its stop. With previousItem 3 and stop 1,
                    // NextIconInReel(1, 11) is 12, so the reel slows at 12 and stops after moving
                    // through 13, 0 and 1.
                    if (isFindingSlowingIcon && i.Equals(reelSlowing) && currentPosition[i].Equals(
                        slotMachine.NextIconInReel(slotMachine.FinishPos[i], SlotMachine.MAX_ITEM - GameSettings.Instance.previousItem))
                    ) {
                        isFindingSlowingIcon = false;
                        isReelSlowingDown[i] = true;
                    }
                }
            }
        }
        private void ReelStop(int reelIndex) {
            shiftPosition[reelIndex] = 0;
            isReelSlowingDown[reelIndex] = false;
            isReelFinish[reelIndex] = true;

            // Hands the slow-down turn to the next reel.
            reelSlowing++;
            isFindingSlowingIcon = true;

            Sound.Instance.PlayDoubleQuick();
        }
        private bool IsSlotFinish() {
            bool isFinish = true;
            for (int i = 0; i < SlotMachine.MAX_REEL; i++) {
                if (!isReelFinish[i]) {
                    isFinish = false;
                }
            }
            return isFinish;
        }

        private void InitStartPosition() {
            for (int i = 0; i < SlotMachine.MAX_REEL; i++) {
                currentPosition[i] = slotMachine.StartPos[i];
                shiftPosition[i] = 0;
                isReelSlowingDown[i] = false;
                isReelFinish[i] = false;
            }
        }
        private void Show() {
            for (int j = 0; j < SlotMachine.MAX_REEL; j++) {
                for (int i = 0; i < ROW; i++) {
                    int plateIndex = j * ROW + i;
                    // Row i of reel j shows the icon i steps past the reel's current position.
                    // shiftPosition lowers every plate of that reel by that fraction of an icon
                    // height.
                    int currentIndex = slotMachine.NextIconInReel(currentPosition[j], i);

                    int currentIcon = slotMachine.Data.Reel[j].Item[currentIndex];
                    iconImage[plateIndex].sprite = ImageSettings.Instance.items[currentIcon];
                    // Icon 1 is drawn with a per-reel sprite from aces, chosen by reel index
                    // modulo 4.
                    if (currentIcon.Equals(1)) {
                        iconImage[plateIndex].sprite = GetAceIndex(j);
                    }

                    float x = plateRT[plateIndex].anchoredPosition.x;
                    Vector2 pos = new Vector2(x, iconHeight * i - iconHeight * shiftPosition[j]);
                    plateRT[plateIndex].anchoredPosition = pos;
                }
            }
        }
        private Sprite GetAceIndex(int reel) {
            return ImageSettings.Instance.aces[reel % 4];
        }
        private void SlotDone() {
            Clear();
            Callback();
        }

        public void Init(SlotMachine slotMachine) {
            this.slotMachine = slotMachine;
            InitStartPosition();
            Show();
            isInit = true;
        }
        public void Run(System.Action callback) {
            this.Callback = callback;
            isAnimation = true;
        }
        /// <summary>
        /// Reads the stop positions rather than the animated ones, so the grid, indexed item[reel,
        /// row], is the final result whether or not the animation has finished.
        /// </summary>
        public Matrix GetMatrix(int row) {
            int[,] item = new int[SlotMachine.MAX_REEL, row];

            for (int i = 0; i < SlotMachine.MAX_REEL; i++) {
                for (int j = 0; j < row; j++) {
                    int currentIndex = slotMachine.FinishPos[i];
                    int k = slotMachine.NextIconInReel(currentIndex, j);
                    item[i, j] = slotMachine.Data.Reel[i].Item[k];
                }
            }
            return new Matrix(item, SlotMachine.MAX_REEL, row);
        }
    }
}
