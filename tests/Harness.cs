using System;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game keeps static singletons, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Each test starts from the shipped settings, a fixed seed and a fresh scene.
	/// </summary>
	public abstract class GameTest
	{
		protected GameTest()
		{
			typeof(GameSettings).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			UnityEngine.Random.InitState(1);
		}

		protected static GameSettings Settings
		{
			get { return GameSettings.Instance; }
		}

		/// <summary>
		/// Starts the game and plays the commands, as typed into the example.
		/// </summary>
		protected static void Play(params string[] commands)
		{
			Host.Start();
			foreach (string command in commands)
				Assert.Equal("", Host.Command(command));
		}

		/// <summary>
		/// A scene that the host builds with its canvas only, for components a test puts together.
		/// </summary>
		protected static void EmptyScene()
		{
			Host.Start();
			SceneManager.LoadScene("Test");
			Host.Wait(Host.Frame);
		}

		protected static void WaitUntil(Func<bool> done, float most = 30)
		{
			for (float passed = 0; !done(); passed += Host.Frame)
			{
				Assert.True(passed < most, "timed out");
				Host.Wait(Host.Frame);
			}
		}

		protected static bool OnScreen(string name)
		{
			return GameObject.Find(name) != null;
		}

		protected static string TextOf(string name)
		{
			return GameObject.Find(name).GetComponent<Text>().text;
		}

		protected static T Only<T>() where T : UnityEngine.Object
		{
			return Assert.Single(UnityEngine.Object.FindObjectsOfType<T>());
		}
	}
}
