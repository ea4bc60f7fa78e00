using System;
using System.IO;
using Garage_Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts and the stand-in share static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine and builds its scene with the example's builders; what
/// the scripts log is kept in log.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected SceneTest() {
		Engine.Reset();
		Console.SetOut(log);
	}

	public void Dispose() {
		Console.SetOut(console);
	}

	protected static GameObject Named(string name) {
		return Scenes.Named[name];
	}

	protected static Menu_Button_Manager Menu() {
		Scenes.Menu();
		Scenes.Frames(1);
		return Menu_Button_Manager.instance;
	}

	protected static Garage_Manager_Button Garage(int money = 0) {
		Menu_Button_Manager menu = Menu();
		PlayerPrefs.SetInt("PL_Money", money);
		menu.StartAnimMenuClosing();
		Scenes.Frames(1);
		return menu.GetComponent<Garage_Manager_Button>();
	}

	protected static Garage_Manager_Bikes Bikes {
		get { return Named("Manager").GetComponent<Garage_Manager_Bikes>(); }
	}

	protected static Dialogue_Creator Dialog {
		get { return Dialogue_Creator._dialogueInstance; }
	}

	/// <summary>
	/// The race scene loaded from the menu, so that the settings object comes along.
	/// </summary>
	protected static Graphics_Manger Race(string scene = "Racing") {
		Menu();
		SceneManager.LoadScene(scene);
		Scenes.Frames(1);
		return Named("Race Manager").GetComponent<Graphics_Manger>();
	}
}
