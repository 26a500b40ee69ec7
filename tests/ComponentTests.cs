/*
 * Builds single components by hand in a scene holding only the host's canvas, fills their fields
 * through Host.Set and advances the engine with Host.Wait before checking the result. Graphics are
 * judged by the mesh of their last rebuild, read back through Vertices; timed effects are checked
 * a little after their configured duration. The command test needs no scene and counts calls with
 * its own Counter class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Example;
using Liner;
using PopUpWindows;
using Slot;
using UnityEngine;
using UnityEngine.UI;
using Wheel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The components that other scripts put together, run through the engine's frames.
	/// </summary>
	public class ComponentTests : GameTest
	{
		/// <summary>
		/// Copies the vertices of the graphic's last rebuilt mesh in index order, so a change only
		/// shows here after a frame has passed.
		/// </summary>
		static List<UIVertex> Vertices(Graphic graphic)
		{
			List<UIVertex> vertices = new List<UIVertex>();
			// One vertex is reused: PopulateUIVertex overwrites it by ref, and since UIVertex is a
			// struct each Add stores a separate copy.
			UIVertex vertex = new UIVertex();
			for (int i = 0; i < graphic.mesh.currentVertCount; i++)
			{
				graphic.mesh.PopulateUIVertex(ref vertex, i);
				vertices.Add(vertex);
			}
			return vertices;
		}

		[Fact]
		public void GradientBlendsFromEndColorToStartColor()
		{
			EmptyScene();
			GameObject obj = Host.Ui("Graphic", null, 100, 200);
			Image image = obj.AddComponent<Image>();
			Gradient gradient = obj.AddComponent<Gradient>();
			Host.Wait(Host.Frame);
			Assert.Equal(4, Vertices(image).Count);
			// The rect is centred on its pivot, so positions split at zero: with the default type
			// the two top vertices of the quad, with positive y, must be white and the two bottom
			// ones black.
			Assert.All(Vertices(image), vertex => Assert.Equal((Color32)(vertex.position.y > 0 ? Color.white : Color.black), vertex.color));

			gradient.GradientType = Gradient.Type.Horizontal;
			// Marks the image dirty so its next rebuild runs OnPopulateMesh and the effect again
			// with the new type.
			image.SetVerticesDirty();
			Host.Wait(Host.Frame);
			Assert.All(Vertices(image), vertex => Assert.Equal((Color32)(vertex.position.x > 0 ? Color.white : Color.black), vertex.color));
		}

		[Fact]
		public void WheelApplyManagerShowsItsTextThenOpensTheWheel()
		{
			EmptyScene();
			GameObject obj = Host.Ui("Apply", null);
			GameObject info = Host.Ui("Apply info", obj.transform);
			WheelApplyManager apply = obj.AddComponent<WheelApplyManager>();
			Host.Set(apply, "infoObj", info);
			Host.Set(apply, "textTime", 1f);
			Host.Wait(Host.Frame);
			bool done = false;
			apply.Init(() => done = true);
			apply.Run();
			// Run shows the info object at once, before any frame passes.
			Assert.True(info.activeSelf);
			// textTime is 1 s, so 1.1 s leaves a tenth of a second for the info object to hide.
			Host.Wait(1.1f);
			Assert.False(info.activeSelf);
			// Exactly one wheel must exist now; clicking it must succeed, and the callback given
			// to Init must then fire within WaitUntil's 30 s default.
			Only<WheelPresenter>();
			Assert.Equal("", Host.Command("click wheel"));
			WaitUntil(() => done);
		}

		[Fact]
		public void MultiplicationManagerShowsItsSpriteAndFliesItToItsDestination()
		{
			EmptyScene();
			GameObject obj = Host.Ui("Multiplier", null);
			GameObject win = Host.Ui("Win", obj.transform);
			Sprite[] sprites = { new Sprite { name = "x2" }, new Sprite { name = "x5" } };
			MultiplicationManager manager = obj.AddComponent<MultiplicationManager>();
			Host.Set(manager, "winGO", win);
			Host.Set(manager, "winRt", win.transform);
			Host.Set(manager, "winImg", win.AddComponent<Image>());
			Host.Set(manager, "winDestRt", Host.Ui("Destination", null, 100, 100, 300, 200).transform);
			Host.Set(manager, "winSprite", sprites);
			Host.Wait(Host.Frame);
			// Index 1 picks the second sprite, so x5 must be shown and the win object made active.
			manager.SetMultiplication(1);
			Assert.True(win.activeSelf);
			Assert.Same(sprites[1], win.GetComponent<Image>().sprite);
			manager.StartAnimation();
			Host.Wait(2.1f);
			Assert.False(win.activeSelf);
			// The last two numbers given for the destination reappear here as the expected
			// anchored position.
			Assert.Equal(new Vector2(300, 200), ((RectTransform)win.transform).anchoredPosition);
		}

		/// <summary>
		/// Implements both command interfaces with one count: unexecute subtracts one and every
		/// other method adds one, so the count shows the net number of calls.
		/// </summary>
		class Counter : ICommand, IPresenterCommand
		{
			public int count;

			public void execute() { count++; }
			public void unexecute() { count--; }
			public void CommandInitSlot() { count++; }
			public void CommandRunSlot() { count++; }
			public void CommandFindCombsSlot() { count++; }
			public void CommandShowCombsSlot() { count++; }
		}

		[Fact]
		public void CommandsExecuteAndUndoInTurn()
		{
			Counter first = new Counter();
			Counter second = new Counter();
			CommandsPair pair = new CommandsPair(first, second);
			// A pair cannot be undone before it runs or run twice in a row; both misuses must
			// throw UnityException.
			Assert.Throws<UnityException>(() => pair.unexecute());
			pair.execute();
			Assert.Equal(2, first.count + second.count);
			Assert.Throws<UnityException>(() => pair.execute());
			pair.unexecute();
			// Back to zero shows that both commands were undone.
			Assert.Equal(0, first.count + second.count);

			Counter presenter = new Counter();
			ICommand run = new RunSlotCommand(presenter);
			run.execute();
			Assert.Throws<UnityException>(() => run.execute());
			run.unexecute();
			Assert.Throws<UnityException>(() => run.unexecute());
			// After one execute and one undo, the presenter must show a net count of one.
			Assert.Equal(1, presenter.count);
		}

		[Fact]
		public void WheelNeverStopsOnASectorOfZeroWeight()
		{
			// Only sector 6 has weight, so the spin must stop there and pay its multiplier.
			Settings.wheelSectorProbability = new float[] { 0, 0, 0, 0, 0, 0, 3, 0 };
			EmptyScene();
			PopUpManager.Instance.ShowWheel(null);
			Assert.Equal("", Host.Command("click wheel"));
			WaitUntil(() => !OnScreen("Wheel spin"));
			Assert.Equal(Settings.multiplic[6], Settings.wonWheelMultiplic);

			// Each draw spends the smallest positive weight, so weights 3 and 1 win three times to once.
			Settings.wheelSectorProbability[7] = 1;
			PopUpManager.Instance.ShowWheel(null);
			Host.Wait(Host.Frame);
			// The draw is called by reflection so it can be repeated without spinning the wheel.
			MethodInfo draw = typeof(WheelPresenter).GetMethod("RandomNumberSector", BindingFlags.Instance | BindingFlags.NonPublic);
			WheelPresenter wheel = Only<WheelPresenter>();
			// Weights 3 and 1 give sector 7 a quarter of eight draws, so exactly two.
			Assert.Equal(2, Enumerable.Range(0, 8).Count(i => (int)draw.Invoke(wheel, null) == 7));
		}

		[Fact]
		public void MeshLineDrawsAStripThroughItsPointsAndCurves()
		{
			EmptyScene();
			UIMeshLine line = Host.Ui("Line", null).AddComponent<UIMeshLine>();
			Host.Set(line, "width", 4f);
			line.color = Color.green;
			Host.Wait(Host.Frame);
			// With no points the line has no vertices.
			Assert.Equal(0, line.mesh.currentVertCount);

			line.points.Add(new LinePoint { point = new Vector2(0, 0) });
			line.points.Add(new LinePoint { point = new Vector2(100, 0) });
			line.points.Add(new LinePoint { point = new Vector2(100, 100) });
			line.Recalculate();
			Host.Wait(Host.Frame);
			List<UIVertex> straight = Vertices(line);
			// Three points make two segments of four vertices each; width 4 puts each side 2 away
			// from the points, giving (0, -2), (100, 2) and, on the vertical segment, (102, 100).
			Assert.Equal(8, straight.Count);
			Assert.Equal(new Vector3(0, -2, 0), straight[0].position);
			Assert.Equal(new Vector3(100, 2, 0), straight[2].position);
			Assert.Equal(new Vector3(102, 100, 0), straight[7].position);
			Assert.All(straight, vertex => Assert.Equal((Color32)Color.green, vertex.color));

			line.points[0].isNextCurve = true;
			line.points[0].nextCurvePoint = new Vector2(0, 100);
			line.Recalculate();
			Host.Wait(Host.Frame);
			List<UIVertex> curved = Vertices(line);
			// The curve after point 0 divides the line into eleven quads, 44 vertices in all.
			Assert.Equal(4 * 11, curved.Count);
			// Adding two vertices gives twice their midpoint, so the expected (100, 75) puts that
			// midpoint at (50, 37.5).
			Vector2 middle = (Vector2)curved[20].position + (Vector2)curved[21].position;
			Assert.Equal(100, middle.x, 3);
			Assert.Equal(75, middle.y, 3);
		}

		[Fact]
		public void PopUpAnimatorSlidesWindowsInAndClosesTheNewestFirst()
		{
			EmptyScene();
			PopUpAnimator animator = Host.Ui("Animator", null, 1280, 720).AddComponent<PopUpAnimator>();
			Host.Set(animator, "slideTime", 0.5f);
			GameObject first = Host.Ui("First", animator.transform);
			GameObject second = Host.Ui("Second", animator.transform);
			string closed = "";
			animator.Show(first, PopUpAnimator.Direction.FromDown, () => closed += "first ");
			// Show places a FromDown window below its resting place at once, before any frame
			// runs.
			Assert.Equal(new Vector3(0, -720, 0), first.transform.localPosition);
			animator.Show(second, PopUpAnimator.Direction.FromDown, () => closed += "second ");
			// 0.6 s covers the 0.5 s slideTime.
			Host.Wait(0.6f);
			Assert.Equal(new Vector3(0, 0, 0), second.transform.localPosition);
			Assert.True(animator.IsPresentWindowInPopUp(first));

			animator.CloseLastWindow();
			Host.Wait(0.6f);
			Assert.Equal("second ", closed);
			// The engine's == treats a destroyed object as null, so this holds once the closed
			// window is destroyed.
			Assert.True(second == null);
			Assert.False(animator.IsPresentWindowInPopUp(second));
			Assert.True(animator.IsPresentWindowInPopUp(first));

			animator.CloseLastWindow();
			Host.Wait(0.6f);
			// Callbacks run in closing order, so the newest window's comes first.
			Assert.Equal("second first ", closed);
			Assert.True(first == null);
		}
	}
}
