/*
 * Drives one round of the game by chaining callbacks. A spin starts, its grid is scanned, any
 * combinations are animated, and the win is paid, after which a wheel bonus and a scatter bonus
 * may follow. Each step goes through a one-shot command object that calls back into the matching
 * Command method here. GameSettings is the shared state: money, bet and win fields are read and
 * written here, and wonScatters is cleared before each spin and checked after it. The order is
 * RunSlot, DoneSlot when the reels stop, ResultSlot, an optional win pop-up, then ResultWheel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Slot
{
    public class SlotPresenter : MonoBehaviour, IPresenterCommand {
        /// <summary>
        /// The grid passed to LineDetector has three rows per reel.
        /// </summary>
        public const int ROW = 3;

        [SerializeField] private SlotManager slotManager;
        [SerializeField] private CombManager combManager;
        [SerializeField] private HUDManager hudManager;

        private bool isSlotInit;

        private List<CombData> findCombs;

        private SlotMachine slotMachine;

        private void Start() {
            Init();
            InitSlot();
        }
        private void Init() {
            isSlotInit = false;
        }
        private void InitSlot() {
            ICommand cmdInit = new InitSlotCommand(this);
            cmdInit.execute();
        }
        public void RunSlot() {
            Sound.Instance.PlayClean();
            ICommand cmdRun = new RunSlotCommand(this);
            cmdRun.execute();
        }
        private void DoneSlot() {
            ICommand cmdFindSlotCombs = new FindSlotCombsCommand(this);
            cmdFindSlotCombs.execute();
            ICommand cmdShowCombs = new ShowSlotCombsCommand(this);
            cmdShowCombs.execute();
        }
        /// <summary>
        /// Counts the found combinations, pays them at the current bet, stores the amount in
        /// wonMoney and adds it to money. A positive win shows the pop-up, whose close callback
        /// continues to ResultWheel. With no win, ResultWheel runs at once.
        /// </summary>
        private void ResultSlot() {
            Color whiteCol = Color.white;
            Color yellowCol = Color.yellow;
            ResultDetector resultDetect = new ResultDetector();

            WonData wonData = resultDetect.Analizator(findCombs);
            float wonMoney = resultDetect.PayOut(wonData, GameSettings.Instance.bet);

            GameSettings.Instance.wonMoney = wonMoney;
            hudManager.SetAnimationWon(wonMoney, yellowCol);
            GameSettings.Instance.money += wonMoney;
            hudManager.SetAnimationMoney(GameSettings.Instance.money, whiteCol);
            hudManager.SetButtonsActive(true);

            if (wonMoney > 0) {
                hudManager.ShowWonPopUp(wonData, CallbackWonPopUpDone);
            }
            else {
                ResultWheel();
            }
        }

        private void CallbackWonPopUpDone() {
            ResultWheel();
        }
        
        private void ResultWheel() {
            int countWheelGame = GameSettings.Instance.wonScatters;
            // The wheel is offered only when wonScatters has reached scatterToWin. The
            // transparency block is on while the wheel is open and is switched off in
            // CallbackWheelDone.
            bool isWheel = countWheelGame >= GameSettings.Instance.scatterToWin;
            if (isWheel) {
                hudManager.SetTransparancyBlock(true);
                PopUpWindows.PopUpManager.Instance.ShowWheel(CallbackWheelDone);
            }
            else {
                NewGame();
            }
        }
        private void CallbackWheelDone() {
            hudManager.SetTransparancyBlock(false);

            Color whiteCol = Color.white;
            Color yellowCol = Color.yellow;
            // The wheel pays its multiplier times the bet. The multiplier is then cleared so it
            // does not carry into the next wheel.
            float wonMoney = GameSettings.Instance.wonWheelMultiplic * GameSettings.Instance.bet;
            GameSettings.Instance.wonMoney += wonMoney;
            GameSettings.Instance.wonWheelMultiplic = 0;
            hudManager.SetAnimationWon(wonMoney, yellowCol);
            GameSettings.Instance.money += wonMoney;
            hudManager.SetAnimationMoney(GameSettings.Instance.money, whiteCol);
            hudManager.ShowMoneyResult(wonMoney);

            if (GameSettings.Instance.wonScatters > 3) {
                // Four scatters give scatter game type 1 and five give type 5, the same bet
                // multiples that the two scatter payouts below add. With bet 10, five scatters pay
                // 50.
                int typeScatterGame = GameSettings.Instance.wonScatters.Equals(4) ? 1 : 5;
                hudManager.ShowScattersGame(wonMoney, typeScatterGame, CallbackScattersDone);
                StartCoroutine(ShowScatterMoneyAnimation());
            }

            NewGame();
        }

        /// <summary>
        /// Shows the scatter amount two seconds after the scatter game opens, using the same
        /// four-or-five rule. Any other count shows 0.
        /// </summary>
        IEnumerator ShowScatterMoneyAnimation() {
            yield return new WaitForSeconds(2.0f);
            float scattarsPay = 0;
            if (GameSettings.Instance.wonScatters.Equals(4)) {
                scattarsPay = GameSettings.Instance.bet;
            }
            if (GameSettings.Instance.wonScatters.Equals(5)) {
                scattarsPay = GameSettings.Instance.bet * 5;
            }
            hudManager.ShowMoneyResult(scattarsPay);
        }

        /// <summary>
        /// When the scatter game closes, adds the scatter bonus to money and shows it as the win:
        /// one bet for four scatters, five bets for five.
        /// </summary>
        private void CallbackScattersDone() {
            Color whiteCol = Color.white;
            Color yellowCol = Color.yellow;
            float wonMoney = 0;
            if (GameSettings.Instance.wonScatters.Equals(4)) {
                wonMoney = GameSettings.Instance.bet;
            }
            if (GameSettings.Instance.wonScatters.Equals(5)) {
                wonMoney = GameSettings.Instance.bet * 5;
            }
            GameSettings.Instance.money += wonMoney;
            hudManager.SetAnimationWon(wonMoney, yellowCol);
            hudManager.SetAnimationMoney(GameSettings.Instance.money, whiteCol);
            NewGame();
        }
        private void NewGame() {
        }

        public void CommandInitSlot() {
            SlotData slotData = SlotMachine.CreateRandomSlot();
            int[] slotStartPos = SlotMachine.CreateRandomSlotPosition();
            int[] slotFinishPos = SlotMachine.CreateRandomSlotPosition();
            slotMachine = new SlotMachine(slotData, slotStartPos, slotFinishPos);
            slotManager.Init(slotMachine);
            isSlotInit = true;
        }
        /// <summary>
        /// Does nothing until CommandInitSlot has built the machine. The buttons stay disabled for
        /// the whole round until ResultSlot enables them.
        /// </summary>
        public void CommandRunSlot() {
            if (isSlotInit) {
                hudManager.SetButtonsActive(false);
                // The stop position is set first because the injections below place icons relative
                // to it. They run in this order and each swaps icons within the reels, so a later
                // one can move icons an earlier one placed.
                slotMachine.SetRandomStopPosition();

                if (UnityEngine.Random.Range(0f, 1f) < GameSettings.Instance.probabilityWinScatter) {
                    slotMachine.AddScatter();
                }

                if (UnityEngine.Random.Range(0f, 1f) < GameSettings.Instance.probabilityWinDouble21) {
                    slotMachine.AddDouble21();
                }

                if (UnityEngine.Random.Range(0f, 1f) < GameSettings.Instance.probabilityWinFive) {
                    slotMachine.AddFive();
                }

                // The bet is taken and the scatter count cleared before the reels start. DoneSlot
                // runs once every reel has stopped.
                GameSettings.Instance.money -= GameSettings.Instance.bet;
                GameSettings.Instance.wonScatters = 0;
                hudManager.SetAnimationMoney(GameSettings.Instance.money, Color.green);
                hudManager.SetAnimationWon(0, Color.white);
                slotManager.Run(DoneSlot);
            }
        }
        public void CommandFindCombsSlot() {
            LineDetector lineDetect = new LineDetector(GameSettings.Instance.combs);
            Matrix matrix = slotManager.GetMatrix(ROW);
            findCombs = lineDetect.Analizator(matrix);
        }
        public void CommandShowCombsSlot() {
            ResultDetector resultDetect = new ResultDetector();

            WonData wonData = resultDetect.Analizator(findCombs);
            hudManager.SetTextInfo(wonData);

            // With combinations, CombManager plays them and calls ResultSlot when it finishes.
            // With none, the result is settled at once.
            if (!findCombs.Count.Equals(0)) {
                hudManager.SetButtonsActive(false);
                combManager.Init(findCombs);
                combManager.Run(ResultSlot);
            }
            else {
                ResultSlot();
            }
        }
    }

    /// <summary>
    /// Calls CommandInitSlot once. execute throws if repeated on the same instance, and unexecute
    /// only clears the flag without undoing the call. The other three commands follow the same
    /// pattern for their own presenter method.
    /// </summary>
    public class InitSlotCommand : ICommand {
        private bool executed = false;
        private IPresenterCommand presenter;

        public InitSlotCommand(IPresenterCommand presenterContext) {
            presenter = presenterContext;
        }

        public void execute() {
            if (executed) {
                throw new UnityException("Cant execute command already executed");
            }

            presenter.CommandInitSlot();

            executed = true;
        }
        public void unexecute() {
            if (!executed) {
                throw new UnityException("Cant undo command not executed yet");
            }

            executed = false;
        }
    }
    public class RunSlotCommand : ICommand {
        private bool executed = false;
        private IPresenterCommand presenter;

        public RunSlotCommand(IPresenterCommand presenterContext) {
            presenter = presenterContext;
        }

        public void execute() {
            if (executed) {
                throw new UnityException("Cant execute command already executed");
            }

            presenter.CommandRunSlot();

            executed = true;
        }
        public void unexecute() {
            if (!executed) {
                throw new UnityException("Cant undo command not executed yet");
            }

            executed = false;
        }
    }
    public class FindSlotCombsCommand : ICommand {
        private bool executed = false;
        private IPresenterCommand presenter;

        public FindSlotCombsCommand(IPresenterCommand presenterContext) {
            presenter = presenterContext;
        }

        public void execute() {
            if (executed) {
                throw new UnityException("Cant execute command already executed");
            }

            presenter.CommandFindCombsSlot();

            executed = true;
        }
        public void unexecute() {
            if (!executed) {
                throw new UnityException("Cant undo command not executed yet");
            }

            executed = false;
        }
    }
    public class ShowSlotCombsCommand : ICommand {
        private bool executed = false;
        private IPresenterCommand presenter;

        public ShowSlotCombsCommand(IPresenterCommand presenterContext) {
            presenter = presenterContext;
        }

        public void execute() {
            if (executed) {
                throw new UnityException("Cant execute command already executed");
            }

            presenter.CommandShowCombsSlot();

            executed = true;
        }
        public void unexecute() {
            if (!executed) {
                throw new UnityException("Cant undo command not executed yet");
            }

            executed = false;
        }
    }
}
