// The scenes as their scene files would hold them, built in code; art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Garage_Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Menu and Race each start with Load, which clears the previous scene, and end with Activate;
/// Named, roots and toFill are shared between builds.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Frames builds this name with Menu and any other requested name with Race.
	/// </summary>
	public const string MenuScene = "Menu";

	/// <summary>
	/// The objects of the scenes built so far, by name.
	/// </summary>
	public static readonly Dictionary<string, GameObject> Named = new Dictionary<string, GameObject>();

	static readonly List<GameObject> roots = new List<GameObject>();
	static readonly List<KeyValuePair<Component, string[]>> toFill = new List<KeyValuePair<Component, string[]>>();
	/// <summary>
	/// Name of the scene last built; Frames compares the active scene's name against it.
	/// </summary>
	static string loaded;

	/// <summary>
	/// Runs frames; a scene that the scripts asked for is built before the next frame, as Unity
	/// loads it.
	/// </summary>
	public static void Frames(int count, float seconds = 1 / 60f) {
		for (int i = 0; i < count; i++) {
			// A script's SceneManager.LoadScene call changes this name and has already destroyed
			// the old objects, so the asked scene is built before the frame steps.
			string asked = SceneManager.GetActiveScene().name;
			if (asked != loaded) {
				if (asked == MenuScene) {
					Menu();
				}
				else {
					Race(asked);
				}
			}
			// Each pass runs one frame of the given length; Frames(60, 0.1f) adds 6 s of unscaled
			// time.
			Engine.Step(seconds);
		}
	}

	/// <summary>
	/// Sends the trigger entry that physics would: the Player's bike reaches the object.
	/// </summary>
	public static void Enter(string triggerName) {
		// Throws KeyNotFoundException when the trigger or Bike has never been built into Named.
		Named[triggerName].SendMessage("OnTriggerEnter", Named["Bike"].GetComponent<Collider>());
	}

	public static void Menu() {
		Load(MenuScene);

		GameObject cam = Make("Main Camera", "MainCamera");
		cam.AddComponent<Camera>();
		cam.transform.localEulerAngles = new Vector3(14.5f, 0, 0);

		// settings is created because Level_Manager.ChooseLevelNew writes settings.levelChosen
		// through ILDS.myInstance.
		ILDS ilds = Add<ILDS>(Make("ILDS"));
		ilds.settings = new ILDS.gameSettings();
		LT_Manager lt = Add<LT_Manager>(Make("LT_Manager"));
		lt.snapShotName = "Menu_";

		GameObject ads = Make("Ads");
		Add<Unity_Ads_Manager>(ads);
		Add<chart_Ads>(ads);
		Add<adMobManager>(ads);

		Menu_Parralex parallax = Add<Menu_Parralex>(Make("Parallax"));
		parallax.mainCamera = cam.transform;
		parallax.lastincreaseMultiplier = 0.5f;
		parallax.middleincreaseMultiplier = 1;
		parallax.firstincreaseMultiplier = 2;
		parallax.uiIncreasedMultiplier = 3;

		string[] bikeNames = { "Enduro", "Scooter", "KTM", "R1" };
		var bikes = new GameObject[bikeNames.Length];
		for (int i = 0; i < bikes.Length; i++) {
			bikes[i] = Make(bikeNames[i]);
			Garage_Manager_BikeStats stats = Add<Garage_Manager_BikeStats>(bikes[i]);
			// The red part grows by 0.2 a bike: Enduro 0.2, Scooter 0.4, KTM 0.6, R1 0.8.
			stats.Info = new Garage_Manager_BikeStats.bikeStats { bikeName = bikeNames[i], mainColorMat = new Material { color = new Color(0.2f * (i + 1), 0.1f, 0.5f) } };
		}

		GameObject rider = Make("Rider");
		rider.AddComponent<Animator>().defaultState = "Idle";
		var rig = Add<Rider_Idles_Garage>(rider);

		GameObject manager = Make("Manager");
		Menu_Button_Manager mbm = Add<Menu_Button_Manager>(manager);
		mbm.grahicsPP = "GP_Gra";
		mbm.theIDLS = ilds;
		mbm.impossibleScene = "Impossible";
		mbm.challengeScene = "Challenge";
		mbm.racingScene = "Racing";
		mbm.moreGamesURL = "https://example.com/more-games";
		mbm.ppURL = "https://example.com/privacy";
		mbm.fbURL = "https://example.com/facebook";
		mbm.ytURL = "https://example.com/youtube";
		mbm.exitAdURL = "https://example.com/offline-ad";
		mbm.gameURLs = new[] { "https://example.com/game-1", "https://example.com/game-2", "https://example.com/game-3" };
		mbm.gameIcons = new[] { new Sprite { name = "Game 1" }, new Sprite { name = "Game 2" }, new Sprite { name = "Game 3" } };
		mbm.mainCam = cam.GetComponent<Camera>();
		mbm.RidersY = 90;
		mbm.theRIG = rig;
		mbm.RiderMat = new Material { name = "Rider" };
		mbm.riderDresses = new Texture[5];
		for (int i = 0; i < mbm.riderDresses.Length; i++) {
			mbm.riderDresses[i] = new Texture { name = "Dress " + i };
		}
		mbm.riderCosts = new[] { 0, 5000, 10000, 15000, 20000 };

		// currentBike is left unset so that Activate gives it no placeholder;
		// Garage_Manager_Button leaves it the same way.
		Garage_Manager_Bikes gmb = Add<Garage_Manager_Bikes>(manager, "currentBike");
		gmb.allBikes = bikes;
		gmb.BikeNameString = bikeNames;

		Add<Garage_Manager_Button>(manager, "currentBike");

		Dialogue_Creator dialog = Add<Dialogue_Creator>(manager);
		// Part's buttons are active at once and go into neither Named, roots nor toFill, so
		// Activate never touches them.
		dialog.yesBTN = Part<Button>("Yes", new Vector3(-100, -100, 0));
		dialog.noBTN = Part<Button>("No", new Vector3(100, -100, 0));
		dialog.oneBTNPos = new Vector3(0, -100, 0);

		// Level_Manager shares this object with Menu_Button_Manager, which its GetComponent calls
		// need.
		Add<Level_Manager>(manager);

		Activate();
	}

	/// <summary>
	/// The race scene for any of the three level scenes; the Impossible one swaps object sets, the
	/// others turn off fog.
	/// </summary>
	public static void Race(string sceneName) {
		Load(sceneName);

		GameObject manager = Make("Race Manager");
		Add<Race_Manager>(manager);
		Add<Bike_Manager>(manager);
		Graphics_Manger graphics = Add<Graphics_Manger>(manager);
		// Only the name Impossible gives Impossible mode; Racing, Challenge or any other name gets
		// Challenge.
		graphics.currentMode = sceneName == "Impossible" ? Graphics_Manger.typeOfMods.Impossible : Graphics_Manger.typeOfMods.Challenge;
		graphics.highGraphicsObjs = new[] { Make("High Trees"), Make("High Water") };
		// Made inactive and kept out of roots, so these stay hidden until a script shows them.
		graphics.lowGraphicsObjs = new[] { Make("Low Trees", active: false), Make("Low Water", active: false) };

		// The Player tag and the Collider are what Enter passes to a trigger.
		GameObject bike = Make("Bike", "Player");
		bike.AddComponent<Collider>();
		Add<BikeControl>(bike).speed = 20;

		GameObject cam = Make("Race Camera", "MainCamera");
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 5, -10);
		followCam follow = Add<followCam>(cam, "target");
		follow.allowZoom = true;
		follow.cameraBeingDisplayed = true;

		Add<Nitro_Script>(Make("Nitro")).transform.position = new Vector3(0, 1, 10);

		Custom_Trigger stone = Add<Custom_Trigger>(Make("Stone Trigger"));
		stone.challengeNumber = 2;
		stone.fallingStone = Body("Falling Stone", new Vector3(0, 10, 30));

		Custom_Trigger rolling = Add<Custom_Trigger>(Make("Rolling Trigger"));
		rolling.challengeNumber = 7;
		rolling.rollingS = new[] { Body("Rolling Stone 1", new Vector3(-5, 3, 50)), Body("Rolling Stone 2", new Vector3(5, 3, 52)) };

		Custom_Trigger rock = Add<Custom_Trigger>(Make("Rock Trigger"));
		rock.challengeNumber = 9;
		// The rock starts inactive and outside roots, so only a script shows it.
		rock.VolcanoRock = Add<Volcano_Rock>(Make("Volcano Rock", active: false));
		rock.VolcanoRock.transform.position = new Vector3(0, 20, 70);

		Custom_Trigger window = Add<Custom_Trigger>(Make("Window Trigger"));
		window.challengeNumber = -1;
		window.window = Make("Window");
		for (int i = 0; i < 4; i++) {
			// Transform doesn't compose, so each piece's position is its world position; the
			// pieces are roots themselves and activate with the rest.
			Body("Window Piece " + i, new Vector3(i - 1.5f, 1, 90)).transform.parent = window.window.transform;
		}

		Eruption volcano = Add<Eruption>(Make("Volcano"));
		volcano.volcanoRock = Make("Thrown Rock");
		volcano.volcanoRock.AddComponent<Rigidbody>();
		volcano.spawnPoint = Make("Spawn Point").transform;
		volcano.spawnPoint.position = new Vector3(0, 40, 200);
		volcano.throwForce = 500;
		volcano.throwDirStart = new Vector3(-1, 1, -1);
		volcano.throwDirEnd = new Vector3(1, 2, 1);
		volcano.minScale = 0.5f;
		volcano.maxScale = 1.5f;
		volcano.timeGap = 3;

		Activate();
	}

	/// <summary>
	/// LoadScene destroys every object not kept on load; recording the name stops Frames from
	/// building the scene again.
	/// </summary>
	static void Load(string sceneName) {
		SceneManager.LoadScene(sceneName);
		loaded = sceneName;
	}

	/// <summary>
	/// A scene object, held inactive until the whole scene is built, so that Awake and OnEnable
	/// see its fields filled, as after a scene load.
	/// </summary>
	static GameObject Make(string name, string tag = "Untagged", bool active = true) {
		var go = new GameObject(name);
		go.tag = tag;
		// Deactivated at once, so AddComponent, which wakes only components on active objects,
		// leaves Awake and OnEnable for Activate.
		go.SetActive(false);
		if (active) {
			roots.Add(go);
		}
		// A later object of the same name takes over the entry, as each rebuilt scene does.
		Named[name] = go;
		return go;
	}

	static T Add<T>(GameObject go, params string[] leaveUnset) where T : Component, new() {
		T c = go.AddComponent<T>();
		toFill.Add(new KeyValuePair<Component, string[]>(c, leaveUnset));
		return c;
	}

	static T Part<T>(string name, Vector3 localPosition) where T : Component, new() {
		T c = new GameObject(name).AddComponent<T>();
		c.transform.localPosition = localPosition;
		return c;
	}

	static Rigidbody Body(string name, Vector3 position) {
		Rigidbody rb = Make(name).AddComponent<Rigidbody>();
		// Kinematic, so AddForce and AddTorque leave its velocities at zero until a script clears
		// isKinematic.
		rb.isKinematic = true;
		rb.transform.position = position;
		return rb;
	}

	/// <summary>
	/// Gives every unset GameObject, component or Material field a fresh object named after the
	/// field (a fresh screen starts hidden, for the scripts to show), then activates the scene:
	/// plain objects first, so that the scripts' Awake and OnEnable find them active.
	/// </summary>
	static void Activate() {
		foreach (var entry in toFill) {
			foreach (FieldInfo field in entry.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				// This compares object references, so a value set before Activate counts as set
				// even if its object was destroyed.
				if (field.GetValue(entry.Key) != null || Array.IndexOf(entry.Value, field.Name) >= 0) {
					continue;
				}
				if (field.FieldType == typeof(GameObject)) {
					var screen = new GameObject(field.Name);
					// Not a root, so the screen stays hidden until a script shows it.
					screen.SetActive(false);
					field.SetValue(entry.Key, screen);
				}
				else if (field.FieldType == typeof(Transform)) {
					field.SetValue(entry.Key, new GameObject(field.Name).transform);
				}
				else if (field.FieldType.IsSubclassOf(typeof(Component))) {
					// AddComponent is generic, so reflection builds it per field type; the new
					// object is active, so a MonoBehaviour placeholder gets Awake and OnEnable at
					// once.
					MethodInfo add = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(field.FieldType);
					field.SetValue(entry.Key, add.Invoke(new GameObject(field.Name), null));
				}
				else if (field.FieldType == typeof(Material)) {
					field.SetValue(entry.Key, new Material { name = field.Name });
				}
			}
		}
		toFill.Clear();
		// false sorts first and OrderBy keeps creation order within each group, so Main Camera,
		// holding only a Camera, activates before ILDS; ToArray fixes the order first.
		foreach (GameObject go in roots.OrderBy(go => go.GetComponent<MonoBehaviour>() != null).ToArray()) {
			// SetActive wakes each component of the object: Awake the first time, then OnEnable.
			go.SetActive(true);
		}
		roots.Clear();
	}
}
