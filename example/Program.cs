// Plays one short session through the menu and race scenes, printing what each step shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Garage_Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Frames run only where a scene build or a script's Start or Update must happen before Show
	/// reads the state.
	/// </summary>
	public static void Main() {
		// The first frame runs Start and Update for the new scripts, the second one more Update.
		Scenes.Menu();
		Scenes.Frames(2);
		Show("Menu start");

		Scenes.Named["ILDS"].GetComponent<ILDS>().shownSplashOnce = true;
		Scenes.Frames(1);
		Show("Splash shown");

		Menu_Button_Manager menu = Menu_Button_Manager.instance;
		menu.OpenFBURL();
		Show("Facebook bonus");

		menu.StartAnimMenuClosing();
		Scenes.Frames(1);
		Show("Into the garage");

		Garage_Manager_Button garage = menu.GetComponent<Garage_Manager_Button>();
		garage.UpgradeEngine();
		Show("Engine upgrade");

		garage.NextBike();
		Scenes.Frames(1);
		Show("Next bike");

		garage.PurhaseBike();
		Show("Buying it without the money");

		Dialogue_Creator._dialogueInstance.Dialogue_Yes();
		Show("Dialog: BUY COINS");

		menu.ShowIAP(false);
		garage.PrevBike();
		menu.ShowRiderSelection(true);
		menu.NextRiderSkin();
		Scenes.Frames(1);
		Show("Rider dress");

		menu.ShowLevelPrompt(true);
		Level_Manager.instace.ShowLevels(true);
		Level_Manager.instace.ChooseLevelNew(2);
		Scenes.Frames(1);
		Show("Level 3 chosen");

		// Named holds Nitro and Bike only after Scenes.Race has built them, which the frame after
		// choosing the level allows.
		Scenes.Enter("Nitro");
		Console.WriteLine("  nitro filled: " + Scenes.Named["Bike"].GetComponent<BikeControl>().fillNitro + ", pickup shown: " + Scenes.Named["Nitro"].activeSelf);
		Scenes.Enter("Window Trigger");
		Console.WriteLine("  window piece 0 velocity: " + Scenes.Named["Window Piece 0"].GetComponent<Rigidbody>().velocity);

		// raceStarted gates the low FPS prompt; 60 frames of 0.1 s make 6 s at 10 frames a second.
		Scenes.Named["Race Manager"].GetComponent<Race_Manager>().raceStarted = true;
		Scenes.Frames(60, 0.1f);
		Show("Slow frames");

		// The prompt's apply button: low settings, the prompt hidden and the race resumed.
		Scenes.Named["Race Manager"].GetComponent<Graphics_Manger>().ConfirmLowSettings();
		Scenes.Named["Race Manager"].GetComponent<Graphics_Manger>().FPS_WarningWindow.SetActive(false);
		// PauseGame(false) puts Time.timeScale back to 1, which the readout's time scale then
		// shows.
		Scenes.Named["Race Manager"].GetComponent<Bike_Manager>().PauseGame(false);
		Show("Low settings");
		// PlayerPrefs reads 0 for a key never set, so 0 can also mean nothing was stored.
		Console.WriteLine("  fog: " + RenderSettings.fog + ", stored low choice: " + PlayerPrefs.GetInt("GP_Gra"));
	}

	/// <summary>
	/// Lines printed at the previous step, so Show prints only new ones.
	/// </summary>
	static readonly HashSet<string> shownBefore = new HashSet<string>();

	/// <summary>
	/// Prints the coins, the quality level, and the shown screens and texts of the scene's scripts
	/// that changed since the last step.
	/// </summary>
	static void Show(string step) {
		Console.WriteLine("== " + step + " (scene " + SceneManager.GetActiveScene().name + ")");
		Console.WriteLine("  coins: " + PlayerPrefs.GetInt("PL_Money") + ", quality: " + QualitySettings.GetQualityLevel() + ", time scale: " + Time.timeScale);
		var lines = new HashSet<string>();
		foreach (string name in new[] { "Manager", "Race Manager", "LT_Manager" }) {
			foreach (Type type in new[] { typeof(Menu_Button_Manager), typeof(Garage_Manager_Button), typeof(Dialogue_Creator), typeof(Level_Manager), typeof(Graphics_Manger), typeof(LT_Manager) }) {
				// go stays null for a name not yet built, and a destroyed object from an earlier
				// scene equals null through Object's ==, so both are skipped.
				Scenes.Named.TryGetValue(name, out GameObject go);
				object script = go == null ? null : typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type).Invoke(go, null);
				foreach (FieldInfo field in script == null ? new FieldInfo[0] : type.GetFields()) {
					object value = field.GetValue(script);
					// A screen counts as shown by its own activeSelf, whatever its parents; empty
					// texts are left out.
					if (value is GameObject shown && shown.activeSelf) {
						lines.Add("  shown: " + field.Name);
					}
					else if (value is Text text && text.text != "") {
						lines.Add("  " + field.Name + ": " + text.text);
					}
				}
			}
		}
		// Lines compare as whole strings, so a changed text prints again; shownBefore is replaced
		// each step, so a screen shown, hidden and shown again prints twice.
		foreach (string line in lines.Where(l => !shownBefore.Contains(l))) {
			Console.WriteLine(line);
		}
		shownBefore.Clear();
		shownBefore.UnionWith(lines);
	}
}
