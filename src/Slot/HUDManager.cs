/*
 * Drives the slot scene's HUD. It updates the money and won counters through TabloidManager and
 * the bet and speed labels. It also shows the win breakdown pop-up, the scatter info pop-up and
 * the flying money text, and it enables or disables the buttons. Bet and speed changes are written
 * back into GameSettings, where the rest of the game reads them. Start picks the first entry of
 * betRange and shows the initial values. ShowWonPopUp looks up a payout for each combination count
 * and multiplies their sum by the bet.
 */
using UnityEngine;
using UnityEngine.UI;
using PopUpWindows;
using UnityEngine.SceneManagement;

namespace Slot
{
    public class HUDManager : MonoBehaviour
    {
        enum Emotion { Good, Nice, Cool, Wow, Super, Splendid, Amazing, Awesom }

        [SerializeField]
        private TabloidManager moneyText;
        [SerializeField]
        private TabloidManager wonText;

        [SerializeField]
        private InfoManager infoManager;
        [SerializeField]
        private Text betText;
        [SerializeField]
        private Text speedText;

        [SerializeField]
        private WonPopUp wonPopUp;
        [SerializeField]
        private GameObject[] resultLineObj;
        [SerializeField]
        private Text[] resultLineText;

        [SerializeField]
        private InformPopUp informPopUpManager;

        [SerializeField]
        private GameObject tranparancyObj;

        [SerializeField]
        private FlyManager flyManagerWonMoney;
              
        int speedCounter; // just service counter
        int betCounter; // just service counter

        [SerializeField]
        private float[] emotionRange;

        [SerializeField]
        private GameObject[] buttonSensorsObj;
        [SerializeField]
        private Image[] buttonImage;
        [SerializeField]
        private GameObject spinButton;

        void Start()
        {
            SetStaticMoney(GameSettings.Instance.money, Color.white);
            SetStaticWon(0, Color.white);
            betCounter = 0;
            speedCounter = 1;
            // Every scene start resets the bet to the first betRange entry, whatever the current
            // money.
            GameSettings.Instance.bet = GameSettings.Instance.betRange[betCounter];
            SetBet(GameSettings.Instance.bet);
            SetSpeed(GameSettings.Instance.slotSpeed);
            SetTransparancyBlock(false);
        }

        /// <summary>
        /// Static setters replace the visible text at once, while the animation setters load the
        /// hidden text and scroll it into view.
        /// </summary>
        public void SetStaticMoney(float money, Color color)
        {
            moneyText.SetStaticText(money.ToString(), color);
        }

        public void SetStaticWon(float won, Color color)
        {
            wonText.SetStaticText(won.ToString(), color);
        }
        public void SetAnimationMoney(float money, Color color)
        {
            moneyText.SetAnimationText(money.ToString(), color);
            moneyText.StartAnimation();
        }

        public void SetAnimationWon(float won, Color color)
        {
            wonText.SetAnimationText(won.ToString(), color);
            wonText.StartAnimation();
        }

        private void SetBet(int bet)
        {
            betText.text = bet.ToString();
        }

        private void SetSpeed(GameSettings.SlotSpeed speed)
        {
            speedText.text = speed.ToString();
        }
               
        public void SetTextInfo(WonData data)
        {
            infoManager.SetTextInfo(data);
        }

        public void SetTransparancyBlock(bool isActive)
        {
            tranparancyObj.SetActive(isActive);
        }

        public void ShowWonPopUp(WonData wonData, System.Action callback)
        {
            // Every result row is hidden first. The rows are then used by index: 0 for single 21,
            // 1 for double 21, 2 for five cards and 4 for the total. Index 3 is only ever hidden
            // here.
            foreach (var item in resultLineObj)
            {
                item.SetActive(false);
            }

            int bet = GameSettings.Instance.bet;

            float payout21;
            float payoutDouble21;
            float payoutFive;

            payout21 = 0;
            payoutDouble21 = 0;
            payoutFive = 0;

            int index;

            if (wonData.Single21 > 0)
            {
                // The count picks a payout entry, and counts past the table's end use the last
                // entry. For example, with 3 entries a count of 2 uses index 1, while a count of 5
                // uses index 2.
                index = wonData.Single21 > GameSettings.Instance.payoutForSingle.Length ? GameSettings.Instance.payoutForSingle.Length - 1 : wonData.Single21 - 1;
                payout21 = GameSettings.Instance.payoutForSingle[index];
            }

            if (wonData.Double21 > 0)
            {
                index = wonData.Double21 > GameSettings.Instance.payoutForDouble.Length ? GameSettings.Instance.payoutForDouble.Length - 1 : wonData.Double21 - 1;
                payoutDouble21 = GameSettings.Instance.payoutForDouble[index];
            }

            if (wonData.Five > 0)
            {
                index = wonData.Five > GameSettings.Instance.payoutForFive.Length ? GameSettings.Instance.payoutForFive.Length - 1 : wonData.Five - 1;
                payoutFive = GameSettings.Instance.payoutForFive[index];
            }

            if (wonData.Single21.Equals(0) == false)
            {
                resultLineObj[0].SetActive(true);
                // A count of 1 shows no multiplier; a count of 3, for example, appends "x3".
                var str = wonData.Single21.Equals(1) ? string.Empty : "x" + wonData.Single21.ToString();
                resultLineText[0].text = "21 " + str + " $ " + payout21.ToString();
            }

            if (wonData.Double21.Equals(0) == false)
            {
                resultLineObj[1].SetActive(true);
                var str = wonData.Double21.Equals(1) ? string.Empty : "x" + wonData.Double21.ToString();
                resultLineText[1].text = "21 line double " + str + " $ " + payoutDouble21.ToString();
            }

            if (wonData.Five.Equals(0) == false)
            {
                resultLineObj[2].SetActive(true);
                var str = wonData.Five.Equals(1) ? string.Empty : "x" + wonData.Five.ToString();
                resultLineText[2].text = "5 cards " + str + " $ " + payoutFive.ToString();
            }

            // Payouts are multipliers of the bet. For example, 2 + 0 + 5 with a bet of 10 gives
            // 70. This total is computed here, whereas WonPopUp's flying text shows
            // GameSettings.wonMoney.
            var totalWon = (payout21 + payoutDouble21 + payoutFive) * bet;
            resultLineText[4].text = "$ " + totalWon.ToString();
            resultLineObj[4].SetActive(true);

            wonPopUp.Init(callback);
            wonPopUp.Run();
        }

        public void ShowMoneyResult(float wonWheelMoney)
        {
            string text = wonWheelMoney.ToString();
            flyManagerWonMoney.SetText("$" + text);
            flyManagerWonMoney.Run();
        }

        /// <summary>
        /// Only a count of exactly 1 gets the singular wording; every other count gets the fixed
        /// plural text.
        /// </summary>
        public void ShowScattersGame(float wonWheelMoney, int freeGames, System.Action func)
        {
            string text = string.Empty;
            string moneyStr = "$" + wonWheelMoney.ToString();
            if (freeGames.Equals(1))
            {
                text = moneyStr + " + a free Game";
            }
            else
            {
                text = moneyStr + " + 5 free Games";
            }

            informPopUpManager.Init(text, func);
            informPopUpManager.Run();
        }

        /// <summary>
        /// Steps to the next bet and wraps to index 0 after the last entry. If the next bet exceeds
        /// the money, it also falls back to index 0. For example, with {1,5,10} and money 7,
        /// stepping from 5 lands on 10, which is too high, so the bet goes back to 1.
        /// </summary>
        public void SetOneBet()
        {
            Sound.Instance.PlayDoubleQuick();
            betCounter++;
            if (betCounter.Equals(GameSettings.Instance.betRange.Length))
            {
                betCounter = 0;
            }

            // calc money validatio
            if (GameSettings.Instance.betRange[betCounter] > GameSettings.Instance.money)
            {
                betCounter = 0;
            }

            GameSettings.Instance.bet = GameSettings.Instance.betRange[betCounter];
            SetBet(GameSettings.Instance.bet);
        }

        /// <summary>
        /// Scans from the highest bet downwards to the first one the money covers. For example,
        /// with {1,5,10} and money 7 it picks 5. The scan stops at index 0 without checking that
        /// entry.
        /// </summary>
        public void SetMaxBet()
        {
            Sound.Instance.PlayDoubleQuick();
            betCounter = GameSettings.Instance.betRange.Length - 1;

            while (betCounter > 0)
            {
                // calc money validatio
                if (GameSettings.Instance.money >= GameSettings.Instance.betRange[betCounter])
                {
                    break;
                }

                betCounter--;
            }


            GameSettings.Instance.bet = GameSettings.Instance.betRange[betCounter];
            SetBet(GameSettings.Instance.bet);
        }

        public void SetSpeed()
        {
            Sound.Instance.PlayDoubleQuick();
            // Cycles slow, normal, fast and back to slow, using the enum's value count as the wrap
            // point.
            int current = ((int)GameSettings.Instance.slotSpeed);
            current++;
            if (current.Equals(System.Enum.GetValues(typeof(GameSettings.SlotSpeed)).Length))
            {
                current = 0;
            }
            GameSettings.Instance.slotSpeed = (GameSettings.SlotSpeed)current;

            SetSpeed(GameSettings.Instance.slotSpeed);
        }

        public void OnPaytable()
        {
            Sound.Instance.PlayDoubleQuick();
            PopUpManager.Instance.ShowPayoutsTable();
        }

        public void OnMenu()
        {
            Sound.Instance.PlayDoubleQuick();
            // The scene named "Menu" has to be in the build's scene list for LoadScene to find it.
            SceneManager.LoadScene("Menu");
        }

        public void SetButtonsActive(bool isActive)
        {
            spinButton.SetActive(isActive);
            foreach (var item in buttonSensorsObj)
            {
                item.SetActive(isActive);
            }

            // Besides showing or hiding the controls, the button images switch between the enabled
            // and disabled sprites.
            Sprite buttonSprite = isActive ? ImageSettings.Instance.buttonEnable : ImageSettings.Instance.buttonDisable;
            foreach (var item in buttonImage)
            {
                item.sprite = buttonSprite;
            }
        }
    }
}
