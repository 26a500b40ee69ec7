// Does the engine's part of starting the game: builds in code the scenes and prefabs that Unity
// would load from its asset files, with the serialized fields that its loader would set.
using System;
using System.Linq;
using Liner;
using Logo;
using Menu;
using Payouts;
using PopUpWindows;
using Slot;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Wheel;

namespace Example
{
	public static partial class Host
	{
		/// <summary>
		/// Starts empty, so Show skips the reel grid until a Slot scene is built. BuildSlot
		/// replaces it, and no other scene load clears it.
		/// </summary>
		static Image[] reelImages = new Image[0];

		/// <summary>
		/// Handles SceneManager.sceneLoaded, which Start subscribes once. The event is raised at
		/// the very end of a frame, after the old root objects are removed. So every field set here
		/// is in place before the next frame runs Awake and Start.
		/// </summary>
		static void Build(Scene scene)
		{
			// Drops the last scene's buttons, including those from prefab copies, so Click calls
			// them not on screen. covers is never cleared, but Button writes both dictionaries
			// together, so any name found in buttons has a covers entry.
			buttons.Clear();
			// Makes Step run one more frame, so the new scene has awoken and started before the
			// next command.
			loaded = true;
			// The canvas has no parent, so the next scene load removes it with everything under
			// it.
			Transform canvas = Ui("Canvas", null, 1280, 720).transform;
			if (scene.name == "Logo")
				BuildLogo(canvas);
			if (scene.name == "Menu")
				BuildMenu(canvas);
			if (scene.name == "Slot")
				BuildSlot(canvas);
		}

		static void BuildLogo(Transform canvas)
		{
			GameObject logo = Picture("Logo", canvas, Art("logo")).gameObject;
			LogoManager manager = logo.AddComponent<LogoManager>();
			// Set finds the field by exact name through reflection. A misspelled field makes
			// GetField return null and SetValue throw.
			Set(manager, "yahoClip", new AudioClip { name = "yaho" });
			Set(manager, "timeNextScene", 3f);
			Button("logo", logo, manager.OnClick);
		}

		static void BuildMenu(Transform canvas)
		{
			MenuManager manager = Ui("Menu", canvas).AddComponent<MenuManager>();
			Text play = Label("Play", canvas, 0, 50);
			Text paytable = Label("Paytable", canvas, 0, -50);
			play.text = "Play";
			paytable.text = "Paytable";
			Button("play", play.gameObject, manager.OnClickPlay);
			Button("paytable", paytable.gameObject, manager.OnClickPaytable);
		}

		/// <summary>
		/// Objects are made before the managers that hold them. Plates and highlights are each
		/// passed twice, as RectTransforms and as Images, in the same order, so index i is the same
		/// plate in both arrays.
		/// </summary>
		static void BuildSlot(Transform canvas)
		{
			ImageSettings images = ImageSettings.Instance;
			int plates = SlotMachine.MAX_REEL * SlotManager.ROW;

			Transform reels = Ui("Reels", canvas, 500, 400).transform;
			// Index reel * ROW + row is the order Show reads when it prints the grid row by row.
			reelImages = Enumerable.Range(0, plates).Select(i => Picture("Plate " + i, reels, null, PlateX(i), PlateY(i))).ToArray();
			SlotManager slotManager = reels.gameObject.AddComponent<SlotManager>();
			Set(slotManager, "plateRT", reelImages.Select(image => image.rectTransform).ToArray());
			Set(slotManager, "iconImage", reelImages);

			Transform combs = Ui("Combs", canvas, 500, 400).transform;
			Image[] highlights = Enumerable.Range(0, plates).Select(i => Picture("Highlight " + i, combs, null, PlateX(i), PlateY(i))).ToArray();
			GameObject skip = Ui("Skip", canvas, 1280, 720);
			CombManager combManager = combs.gameObject.AddComponent<CombManager>();
			Set(combManager, "meshLine", Enumerable.Range(0, GameSettings.Instance.combs.Length + 1).Select(i => Ui("Line " + i, combs, 500, 400).AddComponent<UIMeshLine>()).ToArray());
			Set(combManager, "tapObj", skip);
			Set(combManager, "plateRT", highlights.Select(image => image.rectTransform).ToArray());
			Set(combManager, "plateImage", highlights);
			Button("skip", skip, combManager.OnTap);

			Transform hud = Ui("HUD", canvas, 1280, 720).transform;
			TabloidManager money = Tabloid("Money", hud, -400);
			TabloidManager won = Tabloid("Won", hud, 400);
			InfoManager info = Ui("Info", hud).AddComponent<InfoManager>();
			Set(info, "combinationText", Label("Info combinations", info.transform));
			Set(info, "digitalText", Label("Info counts", info.transform, 200));

			WonPopUp wonPopUp = Ui("Won pop-up", hud).AddComponent<WonPopUp>();
			GameObject wonWindow = Ui("Won window", wonPopUp.transform, 600, 400);
			// Five labels 50 apart, at y 100, 50, 0, -50 and -100. They sit in the won window but
			// go to HUDManager, not WonPopUp.
			Text[] resultLines = Enumerable.Range(0, 5).Select(i => Label("Result " + i, wonWindow.transform, 0, 100 - 50 * i)).ToArray();
			Set(wonPopUp, "informerObj", wonWindow);
			Set(wonPopUp, "flyManager", Fly("Won fly", hud, won));
			Set(wonPopUp, "timeShow", GameSettings.Instance.ShowPopUpTime);
			Button("won", wonWindow, wonPopUp.OnTap);

			InformPopUp inform = Ui("Inform pop-up", hud).AddComponent<InformPopUp>();
			GameObject informWindow = Ui("Inform window", inform.transform, 600, 200);
			Set(inform, "informerObj", informWindow);
			Set(inform, "infoText", Label("Inform text", informWindow.transform));
			Set(inform, "timeShow", GameSettings.Instance.ShowPopUpTime);
			Button("info", informWindow, inform.OnTap);

			string[] sensorNames = { "bet", "maxbet", "speed", "paytable", "menu" };
			// Left to right at x -400, -200, 0, 200 and 400, along y -300.
			Image[] sensors = sensorNames.Select((name, i) => Picture(name + " button", hud, images.buttonEnable, -400 + 200 * i, -300)).ToArray();
			GameObject spin = Picture("Spin button", hud, Art("spin"), 600, -300).gameObject;
			// Cover for the five sensors and for spin: while it is active in the hierarchy, Click
			// answers that they are covered.
			GameObject block = Ui("Transparency block", hud, 1280, 720);

			HUDManager hudManager = hud.gameObject.AddComponent<HUDManager>();
			Set(hudManager, "moneyText", money);
			Set(hudManager, "wonText", won);
			Set(hudManager, "infoManager", info);
			Set(hudManager, "betText", Label("Bet", hud, -200, 300));
			Set(hudManager, "speedText", Label("Speed", hud, 200, 300));
			Set(hudManager, "wonPopUp", wonPopUp);
			Set(hudManager, "resultLineObj", resultLines.Select(text => text.gameObject).ToArray());
			Set(hudManager, "resultLineText", resultLines);
			Set(hudManager, "informPopUpManager", inform);
			Set(hudManager, "tranparancyObj", block);
			Set(hudManager, "flyManagerWonMoney", Fly("Money fly", hud, money));
			Set(hudManager, "emotionRange", new float[0]);
			Set(hudManager, "buttonSensorsObj", sensors.Select(image => image.gameObject).ToArray());
			Set(hudManager, "buttonImage", sensors);
			Set(hudManager, "spinButton", spin);
			// Paired with sensorNames and sensors by index, so a new sensor must go into all three
			// arrays at the same place.
			Action[] presses = { hudManager.SetOneBet, hudManager.SetMaxBet, hudManager.SetSpeed, hudManager.OnPaytable, hudManager.OnMenu };
			for (int i = 0; i < sensorNames.Length; i++)
				Button(sensorNames[i], sensors[i].gameObject, presses[i], block);

			SlotPresenter presenter = canvas.gameObject.AddComponent<SlotPresenter>();
			Set(presenter, "slotManager", slotManager);
			Set(presenter, "combManager", combManager);
			Set(presenter, "hudManager", hudManager);
			Button("spin", spin, presenter.RunSlot, block);
		}

		/// <summary>
		/// Plates go reel by reel, ROW plates a reel, 100 x 100 each.
		/// </summary>
		static float PlateX(int plate)
		{
			// plate / ROW is the reel. With ROW = 3, plate 4 is reel 1 at x = -150, and PlateY
			// gives 4 % 3 = 1, so y = 100.
			return 100 * (plate / SlotManager.ROW) - 250;
		}

		static float PlateY(int plate)
		{
			return 100 * (plate % SlotManager.ROW);
		}

		/// <summary>
		/// A counter at y 300 with two labels, the second 40 lower. TabloidManager gets both labels
		/// as Texts and as RectTransforms.
		/// </summary>
		static TabloidManager Tabloid(string name, Transform parent, float x)
		{
			TabloidManager tabloid = Ui(name + " counter", parent, 200, 40, x, 300).AddComponent<TabloidManager>();
			Text first = Label(name, tabloid.transform);
			Text second = Label(name + " rolling in", tabloid.transform, 0, -40);
			Set(tabloid, "firstTextRt", first.rectTransform);
			Set(tabloid, "secondTextRt", second.rectTransform);
			Set(tabloid, "firstText", first);
			Set(tabloid, "secondText", second);
			return tabloid;
		}

		static FlyManager Fly(string name, Transform parent, TabloidManager destination)
		{
			FlyManager fly = Ui(name, parent).AddComponent<FlyManager>();
			Text text = Label(name + " text", fly.transform);
			Set(fly, "flyObj", text.gameObject);
			Set(fly, "flyRt", text.rectTransform);
			// The cast holds because Ui makes every object with a RectTransform.
			Set(fly, "destinRt", (RectTransform)destination.transform);
			Set(fly, "flyText", text);
			return fly;
		}

		/// <summary>
		/// Start calls this only while events is null. Each build function runs once per copy, so
		/// buttons registered inside it appear when a copy is made and go at the next scene load.
		/// </summary>
		static void RegisterPrefabs()
		{
			Resources.AddPrefab("SoundSystem", () =>
			{
				GameObject system = new GameObject("SoundSystem");
				system.AddComponent<Sound>();
				system.AddComponent<SoundLocator>();
				foreach (string name in new[] { "Music", "SoundFX" })
				{
					GameObject source = new GameObject(name);
					source.transform.SetParent(system.transform);
					source.AddComponent<AudioSource>();
				}
				return system;
			});
			Resources.AddPrefab("PopUpWindow", () =>
			{
				GameObject window = Ui("PopUpWindow", null, 1280, 720);
				// At the host's 1/60 s frame, a 0.5 s slide takes about 30 frames, so wait 0.5
				// lets a pop-up finish opening or closing.
				PopUpAnimator animator = Set(window.AddComponent<PopUpAnimator>(), "slideTime", 0.5f);
				PopUpManager manager = window.AddComponent<PopUpManager>();
				Set(manager, "holder", Ui("Holder", window.transform, 1280, 720).transform);
				Set(manager, "animator", animator);
				return window;
			});
			Resources.AddPrefab("Wheel", () =>
			{
				GameObject wheel = Ui("Wheel", null, 600, 600);
				WheelManager manager = wheel.AddComponent<WheelManager>();
				Set(manager, "wheelRt", Picture("Wheel disk", wheel.transform, Art("wheel")).rectTransform);
				Set(manager, "wheelStartSpeed", 720f);
				WheelPresenter presenter = Set(wheel.AddComponent<WheelPresenter>(), "wheelManager", manager);
				Button("wheel", Picture("Wheel spin", wheel.transform, Art("wheel-spin")).gameObject, presenter.OnSpin);
				return wheel;
			});
			Resources.AddPrefab("PayoutsTable", () =>
			{
				GameObject table = Ui("PayoutsTable", null, 1200, 700);
				GameSettings settings = GameSettings.Instance;
				ScrollRect scroll = Ui("Scroll", table.transform, 1100, 600).AddComponent<ScrollRect>();
				PayoutsManager manager = table.AddComponent<PayoutsManager>();
				string[] kinds = { "Single", "Double", "Five" };
				int[] rows = { settings.payoutForSingle.Length, settings.payoutForDouble.Length, settings.payoutForFive.Length };
				string[] columns = { "Sec", "Fird", "Four" };
				for (int kind = 0; kind < kinds.Length; kind++)
				{
					for (int column = 0; column < columns.Length; column++)
						Set(manager, "textFor" + kinds[kind] + "Col" + columns[column], Column(kinds[kind] + " x" + (column + 1), scroll.transform, rows[kind]));
				}
				Set(manager, "textForScatters", Column("Scatters", scroll.transform, settings.freeGameForScatters.Length));
				Button("close", Picture("Close", table.transform, Art("close")).gameObject, manager.OnClick);
				ButtonObserver observer = table.AddComponent<ButtonObserver>();
				GameObject forward = Picture("Forward arrow", table.transform, Art("arrow-forward")).gameObject;
				GameObject back = Picture("Back arrow", table.transform, Art("arrow-back")).gameObject;
				Set(observer, "arrowForwardObj", forward);
				Set(observer, "arrowBackObj", back);
				Set(observer, "scrollRect", scroll);
				Button("forward", forward, observer.OnForceButton);
				Button("back", back, observer.OnBeckforceButton);
				return table;
			});
		}

		static Text[] Column(string name, Transform parent, int rows)
		{
			// Labels are numbered from 1, all at the parent's origin. Zero rows gives an empty
			// array.
			return Enumerable.Range(1, rows).Select(row => Label(name + " " + row, parent)).ToArray();
		}
	}
}
