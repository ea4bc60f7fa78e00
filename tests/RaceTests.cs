/*
 * Drives the race scene through the shared scene helpers and checks its scripted behaviour:
 * obstacles set off by triggers and put back by ReinitializeObstacle, volcano rocks, the nitro
 * pickup, the follow camera, and the slow-frame prompt that leads to the low graphics settings.
 * Each test calls Race first, which loads a fresh scene from the menu, then steps frames or calls
 * script methods and asserts on named objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : SceneTest
{
	static Rigidbody Body(string name) {
		return Named(name).GetComponent<Rigidbody>();
	}

	/// <summary>
	/// Unity appends "(Clone)" to instantiated copies, so this finds only the rocks the volcano has
	/// spawned.
	/// </summary>
	static GameObject[] ThrownRocks() {
		return Engine.Objects.Where(o => o.name == "Thrown Rock(Clone)").ToArray();
	}

	[Fact]
	public void ThePlayerSetsOffEachObstacleAndReinitializePutsItBack() {
		Race();
		Scenes.Enter("Stone Trigger");
		Assert.False(Body("Falling Stone").isKinematic);
		Assert.Equal(100, Named("Stone Trigger").GetComponent<Custom_Trigger>().rockSmoke.particleCount);
		Scenes.Enter("Rolling Trigger");
		Assert.False(Body("Rolling Stone 1").isKinematic || Body("Rolling Stone 2").isKinematic);
		Scenes.Enter("Rock Trigger");
		Assert.True(Named("Volcano Rock").activeSelf);
		// At a yaw of 90 degrees the bike faces +x, so the burst velocity checked below (x 20, z
		// 0) follows the bike's heading rather than a fixed world direction.
		Named("Bike").transform.eulerAngles = new Vector3(0, 90, 0);
		Scenes.Enter("Window Trigger");
		Vector3 burst = Body("Window Piece 3").velocity;
		Assert.Equal(20, burst.x, 3);
		Assert.Equal(0, burst.z, 3);
		Assert.False(Body("Window Piece 0").isKinematic);

		// Every obstacle is moved and turned to arbitrary values so that the asserts below prove
		// ReinitializeObstacle restores the start pose and does not just leave the objects
		// untouched.
		foreach (string name in new[] { "Falling Stone", "Rolling Stone 2", "Volcano Rock", "Window Piece 3" }) {
			Named(name).transform.position = new Vector3(0, -50, 0);
			Named(name).transform.eulerAngles = new Vector3(30, 40, 50);
		}
		foreach (string name in new[] { "Stone Trigger", "Rolling Trigger", "Rock Trigger", "Window Trigger" }) {
			Named(name).GetComponent<Custom_Trigger>().ReinitializeObstacle();
		}
		Assert.Equal(10, Named("Falling Stone").transform.position.y);
		Assert.Equal(new Vector3(), Named("Falling Stone").transform.eulerAngles);
		Assert.True(Body("Falling Stone").isKinematic);
		Assert.Equal(new Vector3(5, 3, 52), Named("Rolling Stone 2").transform.position);
		Assert.Equal(new Vector3(), Named("Rolling Stone 2").transform.localEulerAngles);
		Assert.False(Named("Volcano Rock").activeSelf);
		Assert.Equal(70, Named("Volcano Rock").transform.position.z);
		Assert.Equal(new Vector3(1.5f, 1, 90), Named("Window Piece 3").transform.position);
		Assert.True(Body("Window Piece 3").isKinematic);
	}

	[Fact]
	public void ObstaclesIgnoreOtherCollidersAndAnUnhitWindowIsLeftAlone() {
		Race();
		// The window was never hit here, so reinitializing it must leave the moved piece at y -50.
		Named("Window Piece 0").transform.position = new Vector3(0, -50, 0);
		Named("Window Trigger").GetComponent<Custom_Trigger>().ReinitializeObstacle();
		Assert.Equal(-50, Named("Window Piece 0").transform.position.y);

		// A collider on an object other than the bike must set off neither a trigger nor the
		// pickup.
		var other = new GameObject("Other");
		Named("Stone Trigger").SendMessage("OnTriggerEnter", other.AddComponent<Collider>());
		Named("Nitro").SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
		Assert.True(Body("Falling Stone").isKinematic);
		Assert.True(Named("Nitro").activeSelf);
	}

	[Fact]
	public void TheVolcanoThrowsScaledSpinningRocksThatExpire() {
		Race();
		GameObject rock = ThrownRocks().Single();
		float scale = rock.transform.localScale.x;
		Assert.InRange(scale, 0.5f, 1.5f);
		Assert.Equal(new Vector3(scale, scale, scale), rock.transform.localScale);
		Assert.Equal(new Vector3(0, 40, 200), rock.transform.position);
		Rigidbody body = rock.GetComponent<Rigidbody>();
		// The rock's upward speed must lie between 500/60 and 1000/60, with 0.01 of slack at each
		// end for float error.
		Assert.InRange(body.velocity.y, 500 / 60f - 0.01f, 1000 / 60f + 0.01f);
		Assert.NotEqual(new Vector3(), body.angularVelocity);

		// The same rock still exists after 175 frames, and by 245 it has been destroyed (Unity's
		// == reports destroyed objects as null) while exactly one new rock has been thrown.
		Scenes.Frames(175);
		Assert.Same(rock, ThrownRocks().Single());
		Scenes.Frames(70);
		Assert.True(rock == null);
		Assert.Single(ThrownRocks());
	}

	[Fact]
	public void TheNitroPickupBobsAndABikeCollectsIt() {
		Race();
		// After 28 frames the pickup is near y 1.5, and 15 frames later near 1.25, to two
		// decimals.
		Scenes.Frames(28);
		Assert.Equal(1.5f, Named("Nitro").transform.position.y, 2);
		Scenes.Frames(15);
		Assert.Equal(1.25f, Named("Nitro").transform.position.y, 2);

		Scenes.Enter("Nitro");
		Assert.True(Named("Bike").GetComponent<BikeControl>().fillNitro);
		Assert.False(Named("Nitro").activeSelf);
	}

	[Fact]
	public void TheFollowCameraLooksAtTheBikeAndZoomsWhileDisplayed() {
		Race();
		followCam follow = Named("Race Camera").GetComponent<followCam>();
		Camera cam = follow.GetComponent<Camera>();
		Vector3 forward = follow.transform.forward;
		// Looking along (0, -5, 10), whose length is sqrt(125), gives forward y -5/sqrt(125) and z
		// 10/sqrt(125).
		Assert.Equal(-5 / System.Math.Sqrt(125), forward.y, 3);
		Assert.Equal(10 / System.Math.Sqrt(125), forward.z, 3);
		Assert.Equal(59, cam.fieldOfView);

		Scenes.Frames(60);
		Assert.Equal(14, cam.fieldOfView);
		follow.ResetZoom();
		Assert.Equal(60, cam.fieldOfView);
		// Once the camera is no longer displayed, its zoom stays at 60 over the following frames.
		follow.cameraBeingDisplayed = false;
		Scenes.Frames(5);
		Assert.Equal(60, cam.fieldOfView);
	}

	[Fact]
	public void SlowFramesInAStartedRaceBringUpTheLowGraphicsPrompt() {
		// Fog starts on so that ConfirmLowSettings can be seen to turn it off.
		RenderSettings.fog = true;
		Graphics_Manger graphics = Race();
		// The prompt waits for a started race, so the flag is set directly.
		Named("Race Manager").GetComponent<Race_Manager>().raceStarted = true;
		Scenes.Frames(400);
		Assert.False(graphics.FPS_WarningWindow.activeSelf);

		// Thirty frames at 1/16 s, 16 fps, bring up the prompt and pause the game with a time
		// scale of 0.
		Scenes.Frames(30, 1 / 16f);
		Assert.True(graphics.FPS_WarningWindow.activeSelf);
		Assert.Equal(0, Time.timeScale);

		graphics.ConfirmLowSettings();
		Assert.False(RenderSettings.fog);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(1, PlayerPrefs.GetInt("GP_Gra"));
	}

	[Fact]
	public void ThePromptWaitsForTheStartTimerAndTheRaceAndIsSlowerThan17Fps() {
		Graphics_Manger graphics = Race();
		Race_Manager race = Named("Race Manager").GetComponent<Race_Manager>();
		// Slow frames and F4 before the race starts must not show the prompt.
		Scenes.Frames(100, 1 / 16f);
		Input.PressKey(KeyCode.F4);
		Scenes.Frames(1);
		Assert.False(graphics.FPS_WarningWindow.activeSelf);

		race.raceStarted = true;
		graphics.ReInitializeFPS_Timer();
		Scenes.Frames(70, 1 / 16f);
		Assert.False(graphics.FPS_WarningWindow.activeSelf);
		// At 1/18 s, above 17 fps, even 200 frames leave the prompt hidden.
		Scenes.Frames(200, 1 / 18f);
		Assert.False(graphics.FPS_WarningWindow.activeSelf);
		Input.PressKey(KeyCode.F4);
		Scenes.Frames(1);
		Assert.True(graphics.FPS_WarningWindow.activeSelf);

		// Hiding the prompt stores Gra_DSP as 1, after which even 10 fps frames do not bring it
		// back.
		graphics.HideFPS_Window();
		Assert.False(graphics.FPS_WarningWindow.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Gra_DSP"));
		Input.PressKey(KeyCode.F4);
		Scenes.Frames(100, 1 / 10f);
		Assert.False(graphics.FPS_WarningWindow.activeSelf);
	}

	[Fact]
	public void TheStoredLowChoiceIsAppliedOnStartAndOnUpdateGraphics() {
		PlayerPrefs.SetInt("GP_Gra", 1);
		// On the stored low choice the trees and water are swapped but fog stays on, unlike
		// ConfirmLowSettings.
		RenderSettings.fog = true;
		Graphics_Manger graphics = Race("Impossible");
		Assert.False(Named("High Trees").activeSelf || Named("High Water").activeSelf);
		Assert.True(Named("Low Trees").activeSelf && Named("Low Water").activeSelf);
		Assert.True(RenderSettings.fog);

		Named("High Trees").SetActive(true);
		graphics.UpdateGraphics();
		// UpdateGraphics takes effect only after a frame has run.
		Scenes.Frames(1);
		Assert.False(Named("High Trees").activeSelf);

		PlayerPrefs.SetInt("GP_Gra", 0);
		Race("Impossible");
		Assert.True(Named("High Trees").activeSelf);
		Assert.False(Named("Low Trees").activeSelf);
	}
}
