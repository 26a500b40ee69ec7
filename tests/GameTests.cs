/*
 * Plays the game through text commands from the Logo onwards and checks the result through object
 * names, texts and GameSettings. Play starts the game and requires an empty answer to each
 * command; Host.Command is called directly where a refusal message is the expected answer or the
 * answer is not checked. Settings survive Play within one test, so a value set between two Play
 * calls carries into the next start, while GameTest's constructor resets them between tests. Tests
 * that force an outcome set win probabilities on Settings before playing.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using Liner;
using Payouts;
using Slot;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Wheel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The player's jobs, played through the example's commands from the Logo on.
	/// </summary>
	public class GameTests : GameTest
	{
		static string Scene
		{
			get { return SceneManager.GetActiveScene().name; }
		}

		static bool Spinning
		{
			// A spin counts as running while no active Spin button is found.
			get { return !OnScreen("Spin button"); }
		}

		[Fact]
		public void LogoGoesToTheMenuAfterItsTimeOrOnAClick()
		{
			Play("wait 2.9");
			Assert.Equal("Logo", Scene);
			// Each Play starts the game again, so the switch falls between 2.9 s and 3.1 s; a
			// click skips the wait.
			Play("wait 3.1");
			Assert.Equal("Menu", Scene);
			Play("click logo");
			Assert.Equal("Menu", Scene);
		}

		[Fact]
		public void PlayLoadsTheSlotWithItsHud()
		{
			Play("click logo", "click play");
			string screen = Host.Show();
			Assert.StartsWith("scene: Slot", screen);
			// The newline in each expectation keeps, for example, "Bet: 1" from matching "Bet:
			// 10".
			Assert.Contains("Money: 1000\n", screen);
			Assert.Contains("Won: 0\n", screen);
			Assert.Contains("Bet: 1\n", screen);
			Assert.Contains("Speed: normal\n", screen);
		}

		[Fact]
		public void PayoutsPopUpSlidesInFilledScrollsAndCloses()
		{
			// Paytable is clicked twice, yet Only still requires a single table; 0.5 s lets the
			// slide finish.
			Play("click logo", "click paytable", "click paytable", "wait 0.5");
			PayoutsManager table = Only<PayoutsManager>();
			Assert.Equal(new Vector3(0, 0, 0), table.transform.localPosition);
			// Values follow the shipped payout settings, shown as dollars with two decimals.
			Assert.Equal("$ 2.00", TextOf("Single x1 1"));
			Assert.Equal("$ 12.00", TextOf("Single x2 5"));
			Assert.Equal("$ 45.00", TextOf("Double x3 3"));
			Assert.Equal("$ 30.00", TextOf("Five x1 3"));
			Assert.Equal("5 free game", TextOf("Scatters 2"));
			Assert.True(OnScreen("Forward arrow"));
			Assert.False(OnScreen("Back arrow"));

			// Forward and back arrows swap: only the one leading to another page is shown.
			Assert.Equal("", Host.Command("click forward"));
			Assert.False(OnScreen("Forward arrow"));
			Assert.True(OnScreen("Back arrow"));
			Assert.Equal("", Host.Command("click back"));
			Assert.True(OnScreen("Forward arrow"));
			Assert.Equal("", Host.Command("click close"));
			Host.Wait(0.5f);
			Assert.Empty(Object.FindObjectsOfType<PayoutsManager>());
			// Once closed and slid out, the table is gone, so a second close is refused with a
			// message.
			Assert.Equal("the button close is not on screen", Host.Command("click close"));
		}

		[Fact]
		public void SlotOpensWithRandomReels()
		{
			Play("click logo", "click play");
			for (int reel = 0; reel < SlotMachine.MAX_REEL; reel++)
			{
				// Plate numbers run reel by reel, ROW plates per reel; each reel's sprites must
				// all differ and come from the items or aces.
				Sprite[] icons = Enumerable.Range(reel * SlotManager.ROW, SlotManager.ROW).Select(plate => GameObject.Find("Plate " + plate).GetComponent<Image>().sprite).ToArray();
				Assert.Equal(SlotManager.ROW, icons.Distinct().Count());
				Assert.All(icons, icon => Assert.Contains(icon, ImageSettings.Instance.items.Concat(ImageSettings.Instance.aces)));
			}

			// Unity does not order Start between scripts: the presenter may start before the reels.
			EmptyScene();
			GameObject reels = Host.Ui("Reels", null);
			SlotPresenter presenter = reels.AddComponent<SlotPresenter>();
			// The presenter is added before the plates and the SlotManager, yet after one frame
			// every plate must have a sprite.
			Image[] plates = Enumerable.Range(0, 20).Select(plate => Host.Ui("Plate " + plate, reels.transform).AddComponent<Image>()).ToArray();
			SlotManager slotManager = reels.AddComponent<SlotManager>();
			Host.Set(slotManager, "plateRT", plates.Select(plate => plate.rectTransform).ToArray());
			Host.Set(slotManager, "iconImage", plates);
			Host.Set(presenter, "slotManager", slotManager);
			Host.Wait(Host.Frame);
			Assert.All(plates, plate => Assert.NotNull(plate.sprite));
		}

		[Fact]
		public void SpinTakesTheBetAndStopsOnTheStopPositions()
		{
			// With every forced win at zero the spin is an ordinary one.
			Settings.probabilityWinScatter = Settings.probabilityWinDouble21 = Settings.probabilityWinFive = 0;
			Play("click logo", "click play", "click spin");
			// The default bet of 1 is taken from 1000 as the spin starts.
			Assert.Equal(999, Settings.money);
			// The spin button is hidden while spinning, so a second spin is refused.
			Assert.Equal("the button spin is not on screen", Host.Command("click spin"));
			WaitUntil(() => !Spinning);

			Matrix matrix = Only<SlotManager>().GetMatrix(SlotManager.ROW);
			for (int plate = 0; plate < 20; plate++)
			{
				int reel = plate / SlotManager.ROW;
				// Plate p lies on reel p / ROW at row p % ROW of the stopped matrix.
				int icon = matrix.Data[reel, plate % SlotManager.ROW];
				// Icon 1 is drawn with the ace for reel % 4; every other icon with items[icon].
				Sprite expected = icon == 1 ? ImageSettings.Instance.aces[reel % 4] : ImageSettings.Instance.items[icon];
				Assert.Same(expected, GameObject.Find("Plate " + plate).GetComponent<Image>().sprite);
			}
		}

		[Fact]
		public void ForcedFiveCardsIsDrawnListedAndPaid()
		{
			Settings.probabilityWinScatter = Settings.probabilityWinDouble21 = 0;
			Settings.probabilityWinFive = 1;
			// The extra bet click raises the bet to 2, which the money check below subtracts.
			Play("click logo", "click play", "click bet", "click spin");
			WaitUntil(() => OnScreen("Skip"));
			// Line drawers without points are skipped; the drawn line must have one point per reel
			// and one of the configured line colours.
			UIMeshLine line = Object.FindObjectsOfType<UIMeshLine>().First(drawn => drawn.points.Count > 0);
			Assert.Equal(SlotMachine.MAX_REEL, line.points.Count);
			Assert.Contains(line.color, ImageSettings.Instance.lineColor);
			Assert.Contains("5 Cards x", TextOf("Info combinations"));

			Assert.Equal("", Host.Command("click skip"));
			Assert.StartsWith("5 cards ", TextOf("Result 2"));
			float won = Settings.wonMoney;
			// At bet 2 the win must be at least twice the first five-card payout.
			Assert.True(won >= 2 * Settings.payoutForFive[0]);
			Assert.Equal("$ " + won, TextOf("Result 4"));
			Assert.Equal("$ " + won, TextOf("Won fly text"));
			Assert.Equal(1000 - 2 + won, Settings.money);

			Assert.Equal("", Host.Command("click won"));
			Assert.False(OnScreen("Won window"));
			// Closing the won window brings the spin button back.
			Assert.False(Spinning);

			bool done = false;
			CombManager combManager = Only<CombManager>();
			combManager.Init(new List<CombData>());
			combManager.Run(() => done = true);
			// An empty combination list must still finish and call back.
			WaitUntil(() => done);
		}

		[Fact]
		public void ScattersOpenTheWheelThatPaysItsSectorAndFreeGames()
		{
			Settings.probabilityWinDouble21 = Settings.probabilityWinFive = 0;
			Settings.probabilityWinScatter = 1;
			// Seed 8 fixes the draws of this run, which gives four scatters.
			UnityEngine.Random.InitState(8);
			Play("click logo", "click play", "click spin");
			WaitUntil(() => OnScreen("Wheel spin"));
			Assert.Equal(4, Settings.wonScatters);
			float before = Settings.money;
			// While the wheel is up the spin button exists but is covered, a different refusal.
			Assert.Equal("the button spin is covered", Host.Command("click spin"));

			Assert.Equal("", Host.Command("click wheel"));
			RectTransform disk = (RectTransform)GameObject.Find("Wheel disk").transform;
			WaitUntil(() => !OnScreen("Wheel spin"));
			float angle = 360 - disk.rotation.eulerAngles.z;
			// The sector is read from the disk: 360 minus its z angle in 45° steps, so a z of 100
			// gives 260° and sector 5.
			int sector = (int)(angle / 45);
			float paid = Settings.multiplic[sector] * Settings.bet;
			Assert.Equal(before + paid, Settings.money);

			Assert.Equal("$" + paid + " + a free Game", TextOf("Inform text"));
			Assert.Equal("", Host.Command("click info"));
			// Clicking the info pays the free game as one more bet.
			Assert.Equal(before + paid + Settings.bet, Settings.money);
		}

		[Fact]
		public void BetCyclesWithinMoneyAndMaxBetTakesTheLargestCovered()
		{
			Play("click logo", "click play", "click bet", "click bet");
			// From the default of 1, two clicks give 5.
			Assert.Equal("5", TextOf("Bet"));
			Settings.money = 30;
			Play("click logo", "click play", "click maxbet");
			// With 30 money, max bet picks 20, the largest step that money covers; the next click
			// wraps to 1.
			Assert.Equal("20", TextOf("Bet"));
			Host.Command("click bet");
			Assert.Equal(1, Settings.bet);
			Settings.money = 1000;
			Play("click logo", "click play", "click maxbet", "click bet");
			// With 1000 money, a click after max bet also wraps to 1.
			Assert.Equal("1", TextOf("Bet"));
		}

		[Fact]
		public void SpeedCyclesAndTurnsTheReelsAtThatSpeed()
		{
			Play("click logo", "click play", "click speed");
			Assert.Equal("fast", TextOf("Speed"));
			Host.Command("click spin");
			// Speed value times frame time over the time per icon, reelRollTime / MAX_ITEM, is the
			// fraction of an icon turned in the first frame.
			float step = Settings.slotSpeedValue[2] * Host.Frame / (Settings.reelRollTime / SlotMachine.MAX_ITEM);
			Assert.Equal(-100 * step, ((RectTransform)GameObject.Find("Plate 0").transform).anchoredPosition.y, 3);
			// Speed stays in Settings across starts, so one more click moves fast on to slow.
			Play("click logo", "click play", "click speed");
			Assert.Equal("slow", TextOf("Speed"));
		}

		[Fact]
		public void MenuButtonLoadsTheMenuWherePopUpsWorkAgain()
		{
			Play("click logo", "click play", "click paytable", "click menu");
			Assert.Equal("Menu", Scene);
			// Leaving the Slot removes the open table, and a click in the Menu must open exactly
			// one new one.
			Assert.Empty(Object.FindObjectsOfType<PayoutsManager>());
			Assert.Equal("", Host.Command("click paytable"));
			Assert.Single(Object.FindObjectsOfType<PayoutsManager>());
		}

		[Fact]
		public void SoundSystemSurvivesSceneLoadsAtTheCanvasCentre()
		{
			Play("click logo", "click play");
			GameObject system = GameObject.Find("SoundSystem");
			Assert.Equal(new Vector3(640, 360, 0), system.transform.position);
			Play("click logo");
			// After a restart to the Logo, the same object is found, not a new one.
			Assert.Same(system, GameObject.Find("SoundSystem"));

			AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
			Sound.Instance.PlayFanfare();
			Assert.Equal("fanfare", music.clip.name);
			Sound.Instance.MusicStop();
			// Stopping the music leaves its source silent.
			Assert.False(music.isPlaying);
		}
	}
}
