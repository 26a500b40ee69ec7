/*
 * Checks the slot's rules on hand-made matrices and machines, and through the game where text
 * formatting and loading matter. Matrices are indexed [reel, row]: Line makes one row for a single
 * pay line, while Window reads each visible row from a machine's stop positions. Forced wins are
 * tried over twenty seeds, and money texts are checked again under a culture that writes a decimal
 * comma.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Slot;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The rules the slot rests on, with the shipped settings.
	/// </summary>
	public class RuleTests : GameTest
	{
		/// <summary>
		/// The cards of one pay line, on a matrix of one row.
		/// </summary>
		static List<CombData> Line(params int[] cards)
		{
			int[,] data = new int[cards.Length, 1];
			for (int reel = 0; reel < cards.Length; reel++)
				data[reel, 0] = cards[reel];
			// A single pattern of one '0' per reel is the only line checked.
			return new LineDetector(new[] { new string('0', cards.Length) }).Analizator(new Matrix(data, cards.Length, 1));
		}

		[Fact]
		public void LineDetectorFindsRunsOfTwentyOne()
		{
			CombData ace = Assert.Single(Line(1, 12, 0, 3, 4));
			Assert.Equal(CombData.CombType.Single21, ace.Type);
			// Position holds row 0 for the reels in the run and -1 for the rest.
			Assert.Equal(new[] { 0, 0, -1, -1, -1 }, ace.Position);

			Assert.Empty(Line(10, 0, 5, 6, 3));

			CombData twice = Assert.Single(Line(10, 1, 9, 2, 10));
			Assert.Equal(CombData.CombType.Double21, twice.Type);
			// Two runs make one Double21 whose later reels carry doubleMarker.
			Assert.Equal(new[] { 0, 0, LineDetector.doubleMarker, LineDetector.doubleMarker, LineDetector.doubleMarker }, twice.Position);

			Assert.Equal(CombData.CombType.Five, Assert.Single(Line(10, 1, 3, 3, 4)).Type);

			// This six-reel line must throw UnityException.
			Assert.Throws<UnityException>(() => Line(1, 10, 1, 10, 1, 10));
		}

		[Fact]
		public void LineDetectorCountsScattersOverTheWholeMatrix()
		{
			int[,] data = { { 0, 5, 0 }, { 7, 0, 8 }, { 2, 3, 4 }, { 9, 9, 0 }, { 6, 6, 6 } };
			CombData scatter = Assert.Single(new LineDetector(new string[0]).Analizator(new Matrix(data, 5, 3)));
			Assert.Equal(CombData.CombType.Scatter, scatter.Type);
			// Icon 0 appears four times, twice on reel 0, so wonScatters is 4 and reel 0 keeps its
			// last row, 2.
			Assert.Equal(new[] { 2, 1, -1, 2, -1 }, scatter.Position);
			Assert.Equal(4, Settings.wonScatters);

			data[0, 0] = data[0, 2] = 5;
			// Replacing reel 0's two zeros leaves two scatters and no combination.
			Assert.Empty(new LineDetector(new string[0]).Analizator(new Matrix(data, 5, 3)));
		}

		[Fact]
		public void PayOutTakesTheLastEntryForCountsPastTheTable()
		{
			ResultDetector detector = new ResultDetector();
			// Both counts lie past the payout tables, so their last entries apply.
			Assert.Equal(12, detector.PayOut(new WonData(7, 0, 0, 0), 2));
			Assert.Equal(66, detector.PayOut(new WonData(1, 2, 1, 5), 3));
		}

		[Fact]
		public void ForcedWinsKeepEachReelAPermutationAndWin()
		{
			LineDetector lines = new LineDetector(Settings.combs);
			for (int seed = 0; seed < 20; seed++)
			{
				UnityEngine.Random.InitState(seed);
				SlotMachine scatter = Machine();
				scatter.AddScatter();
				SlotMachine twice = Machine();
				twice.AddDouble21();
				SlotMachine five = Machine();
				five.AddFive();
				foreach (SlotMachine machine in new[] { scatter, twice, five })
				{
					// Forcing may only reorder a reel: each reel must still hold every icon from 0
					// to MAX_ITEM - 1 exactly once.
					Assert.All(machine.Data.Reel, reel => Assert.Equal(Enumerable.Range(0, SlotMachine.MAX_ITEM), reel.Item.OrderBy(icon => icon)));
				}
				int reelsWithScatter = Enumerable.Range(0, SlotMachine.MAX_REEL).Count(reel => Enumerable.Range(0, SlotManager.ROW)
					.Any(row => scatter.Data.Reel[reel].Item[scatter.NextIconInReel(scatter.FinishPos[reel], row)] == 0));
				Assert.True(reelsWithScatter >= Settings.scatterToWin);
				// The five-card machine's window must be found as a Five win with the shipped
				// lines.
				Assert.Contains(lines.Analizator(Window(five)), comb => comb.Type == CombData.CombType.Five);
			}
		}

		static SlotMachine Machine()
		{
			// A random reel layout with two random position sets.
			return new SlotMachine(SlotMachine.CreateRandomSlot(), SlotMachine.CreateRandomSlotPosition(), SlotMachine.CreateRandomSlotPosition());
		}

		/// <summary>
		/// The rows a spin is judged on, read from the stop positions as SlotManager reads them.
		/// </summary>
		static Matrix Window(SlotMachine machine)
		{
			int[,] data = new int[SlotMachine.MAX_REEL, SlotPresenter.ROW];
			for (int reel = 0; reel < SlotMachine.MAX_REEL; reel++)
			{
				for (int row = 0; row < SlotPresenter.ROW; row++)
					data[reel, row] = machine.Data.Reel[reel].Item[machine.NextIconInReel(machine.FinishPos[reel], row)];
			}
			return new Matrix(data, SlotMachine.MAX_REEL, SlotPresenter.ROW);
		}

		[Fact]
		public void PayoutsTableShowsMoneyCutToTwoDecimalsWithThousandsCommas()
		{
			Settings.payoutForSingle = new[] { 1234.5f, 0.125f, 1234567f, 3, 4 };
			Play("click logo", "click paytable", "wait 0.5");
			Assert.Equal("$ 1,234.50", TextOf("Single x1 1"));
			// 0.125 becomes 0.12, so the value is cut, not rounded.
			Assert.Equal("$ 0.12", TextOf("Single x1 2"));
			Assert.Equal("$ 1,234,567.00", TextOf("Single x1 3"));
			// The x2 cell doubles 1234.5 to 2,469.00.
			Assert.Equal("$ 2,469.00", TextOf("Single x2 1"));
			WithDecimalComma(() => Play("click logo", "click paytable", "wait 0.5"));
			// Under a decimal comma the table keeps the period and commas.
			Assert.Equal("$ 1,234.50", TextOf("Single x1 1"));
		}

		[Fact]
		public void SettingsLoadFromResourcesAndAMissingWindowAssetThrows()
		{
			// Play with no commands only starts the game, which loads the settings.
			Play();
			Assert.Equal(GameSettings.SlotSpeed.normal, Settings.slotSpeed);
			Assert.Equal(SlotMachine.MAX_ITEM, ImageSettings.Instance.items.Length);
			Assert.Equal(ImageSettings.Instance.lineColor.Length, ImageSettings.Instance.plate.Length);
			Assert.Equal("elevator", SoundSettings.Instance.elevator[0].name);
			Assert.Same(Resources.Load("Wheel"), WindowSettings.Instance.WheelPref);

			FieldInfo instance = typeof(WindowSettings).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static);
			string asset = Path.Combine(AppContext.BaseDirectory, "Resources", "WindowsSettings.json");
			// Hiding the asset and clearing the cached instance makes the next Instance load again
			// and throw.
			File.Move(asset, asset + ".hidden");
			try
			{
				instance.SetValue(null, null);
				Assert.Equal("Asset can't found", Assert.Throws<UnityException>(() => WindowSettings.Instance).Message);
			}
			finally
			{
				File.Move(asset + ".hidden", asset);
				// Restoring the file and clearing the cache lets later tests load the real
				// settings.
				instance.SetValue(null, null);
			}
		}

		[Fact]
		public void TabloidShowsAtMostTwoDecimals()
		{
			Settings.money = 12.3456f;
			Play("click logo", "click play");
			// 12.3456 becomes 12.34, cut to two decimals.
			Assert.Equal("12.34", TextOf("Money"));
			WithDecimalComma(() => Play("click logo", "click play"));
			// The money text follows the current culture's decimal separator.
			Assert.Equal("12,34", TextOf("Money"));
		}

		/// <summary>
		/// Plays as on a device whose culture writes a decimal comma.
		/// </summary>
		static void WithDecimalComma(Action play)
		{
			// InvariantCulture is read-only, so a clone is changed.
			CultureInfo culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			culture.NumberFormat.NumberDecimalSeparator = ",";
			CultureInfo current = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = culture;
			try
			{
				play();
			}
			finally
			{
				// The previous culture comes back even when play throws.
				CultureInfo.CurrentCulture = current;
			}
		}
	}
}
