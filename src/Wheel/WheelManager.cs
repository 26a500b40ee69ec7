/*
 * Spins a wheel image and stops it on a requested sector. Init sets the sector count and the
 * timing, and Run starts a spin with a target sector and a callback. Update turns the wheel at
 * constant speed until timeForStop has passed and the angle falls in the target sector. It then
 * slows the wheel over numberCirclesForStop full turns and calls the callback once that distance
 * is covered.
 */
using UnityEngine;

namespace Wheel
{
    public class WheelManager : MonoBehaviour {
        [SerializeField] private RectTransform wheelRt;
        [SerializeField] private float wheelStartSpeed;
        public float wheelCurrentSpeed;

        private int numberOfSector;
        private float timeForStop;
        private int numberCirclesForStop;
        private int startSector;

        private int sectorToWin;
        private float costOfOneSector;

        private float generalTimer;
        private float currentAngle;
        private float totalLength;
        private float currentLength;
        private bool isAnimating;
        private bool isSlowDown;
        private bool isInited;

        private System.Action CallbackDone;

        private void Start() {
            isAnimating = false;
            isSlowDown = false;
            isInited = false;
        }

        private void Update() {
            if (isAnimating) {
                generalTimer += Time.deltaTime;
                float length = Time.deltaTime * wheelCurrentSpeed;
                currentAngle += length;
                // Keeps the angle within 0 to 360 and beeps once per full turn.
                if (currentAngle > 360) {
                    Sound.Instance.PlayBeep();
                    currentAngle -= 360;
                }
                if (generalTimer > timeForStop) {
                    // The half-sector offset shifts each sector's range. With 8 sectors of 45
                    // degrees, an angle of 112 gives (112 - 22.5) / 45 = 1.99, so sector 1.
                    if (CurrentSector(currentAngle - costOfOneSector / 2).Equals(sectorToWin) && !isSlowDown) {
                        // The slow-down covers whole turns, so the wheel ends near the angle where
                        // it began slowing, in the target sector.
                        totalLength = 360 * numberCirclesForStop;
                        isSlowDown = true;
                    }
                }

                if (isSlowDown) {
                    currentLength += length;
                    if (currentLength > totalLength) {
                        Done();
                    }

                    wheelCurrentSpeed = wheelStartSpeed * NormalizedSlowDown();
                }
                // Rotating by 360 minus the angle makes the wheel turn clockwise on screen.
                wheelRt.rotation = Quaternion.Euler(0, 0, 360 - currentAngle);
            }
        }

        public void Init(int numberOfSector, float timeForStop, int numberCirclesForStop) {
            this.numberOfSector = numberOfSector;
            this.timeForStop = timeForStop;
            this.numberCirclesForStop = numberCirclesForStop;

            costOfOneSector = 360f / numberOfSector;
            currentAngle = 0;
            startSector = 0;

            isInited = true;
        }
        public void Run(int stopSector, System.Action CallbackDone) {
            sectorToWin = stopSector;
            this.CallbackDone = CallbackDone;

            totalLength = 0.0f;
            currentLength = 0.0f;
            generalTimer = 0.0f;
            wheelCurrentSpeed = wheelStartSpeed;
            isSlowDown = false;
            isAnimating = true;
        }

        private int CurrentSector(float angle) {
            return (int)(angle / costOfOneSector);
        }
        private void Done() {
            startSector = sectorToWin;
            isAnimating = false;

            CallbackDone();
        }
        private float NormalizedSlowDown() {
            // Fraction of the slow-down distance still left, floored at 0.2 so the wheel keeps
            // moving until it covers the distance.
            float normal = (totalLength - currentLength) / (totalLength);
            if (normal < 0.2f) {
                normal = 0.2f;
            }
            return normal;
        }
    }
}
