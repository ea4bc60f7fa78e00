/*
 * Covers Menu_Button_Manager from scene start to exit. Tests seed PlayerPrefs before Menu() so
 * Start reads them, then check the UI, QualitySettings, audio and the URLs recorded in
 * Application.openedURLs. Navigation moves through the states enum one step per Back or Escape.
 * Choosing a level saves it in both PlayerPrefs and the ILDS settings and loads another scene. The
 * ILDS object from the first load outlives later loads.
 */
using System.Linq;
using Garage_Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void MenuStartRestoresTheStoredChoicesAndGrantsTheBonusOnce() {
		// Volumes are stored as one minus the slider value: GP_Vol 0.25 gives a sound slider and
		// listener of 0.75, and MU_Vol 0.75 gives a music slider of 0.25. GP_Gra 1 selects LOW,
		// quality level 0.
		PlayerPrefs.SetInt("GP_Gra", 1);
		PlayerPrefs.SetFloat("GP_Vol", 0.25f);
		PlayerPrefs.SetFloat("MU_Vol", 0.75f);
		PlayerPrefs.SetInt("RI_Las", 2);
		PlayerPrefs.SetInt("LE_Ch", 4);
		PlayerPrefs.SetInt("myconcent", 1);
		Menu_Button_Manager menu = Menu();

		// The first start grants 200 coins. The second Menu() call leaves 200, so the bonus is
		// given once.
		Assert.Equal(200, PlayerPrefs.GetInt("PL_Money"));
		Assert.Equal("LOW", menu.graphicLevelTxt.text);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(0.75f, menu.soundSlider.value);
		Assert.Equal(0.75f, AudioListener.volume);
		Assert.Equal(0.25f, menu.musicSlider.value);
		Assert.Same(menu.riderDresses[2], menu.RiderMat.mainTexture);
		// The stored level is zero-based, so LE_Ch 4 is shown as "5".
		Assert.Equal("5", menu.LevelText.text);
		Assert.Equal(0.5f, menu.LevelBar.fillAmount);
		Assert.True(menu.UnlockGamePrompt.activeSelf);
		Assert.Equal(1, menu.UnlockGameAnimate.restarts);

		Menu();
		Assert.Equal(200, PlayerPrefs.GetInt("PL_Money"));
	}

	[Fact]
	public void MenuStartOnAFreshInstallIsHighAndTheAllInOneHidesTheGamePrompt() {
		PlayerPrefs.SetInt("myconcent", 1);
		PlayerPrefs.SetInt("IAP_AllIn1", 1);
		Menu_Button_Manager menu = Menu();

		Assert.Equal("HIGH", menu.graphicLevelTxt.text);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Equal(1, menu.soundSlider.value);
		Assert.False(menu.UnlockGamePrompt.activeSelf);
		Assert.Equal("1", menu.LevelText.text);
	}

	[Fact]
	public void NavigationGoesForwardAndBackOneStateAtATime() {
		Menu_Button_Manager menu = Menu();
		Transform cam = Camera.main.transform;

		// Leaving the main menu enters Garage_Bikes, plays the closing animation, shows the
		// vehicle unlock prompt and logs an interstitial request.
		menu.StartAnimMenuClosing();
		Assert.Equal(Menu_Button_Manager.states.Garage_Bikes, menu.currentState);
		Assert.True(menu.garageUI.activeSelf);
		Assert.True(menu.UnlockVehiclePrompt.activeSelf);
		Assert.Equal("main_Menu_End", menu.startMenuAnimator.state);
		Assert.Contains("No ad is shown: play interstitial.", log.ToString());

		menu.GetComponent<Garage_Manager_Button>().NextBike();
		// Opening rider selection saves the shown bike, index 1, to BI_Las and ILDS settings.
		menu.ShowRiderSelection(true);
		Assert.True(menu.riderSelectionUI.activeSelf && !menu.garageUI.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("BI_Las"));
		Assert.Equal(1, ILDS.myInstance.settings.bikeIndex);

		menu.NextRiderSkin();
		// Opening the level prompt saves the rider skin and pitches the camera to 270.
		menu.ShowLevelPrompt(true);
		Assert.Equal(1, PlayerPrefs.GetInt("RI_Las"));
		Assert.Equal(270, cam.localEulerAngles.x);
		Level_Manager.instace.ShowLevels(true);
		Assert.Equal(Menu_Button_Manager.states.Levels2, menu.currentState);
		Assert.True(Level_Manager.instace.levelsScreen.activeSelf);

		// Escape from Levels2 returns to Rider_Selection, closes both level screens and brings the
		// camera back to 14.5.
		Input.PressKey(KeyCode.Escape);
		Scenes.Frames(1);
		Assert.Equal(Menu_Button_Manager.states.Rider_Selection, menu.currentState);
		Assert.False(Level_Manager.instace.levelsScreen.activeSelf || menu.levelPromptScreen.activeSelf);
		Assert.Equal(14.5f, cam.localEulerAngles.x, 3);

		// Back from the level prompt also lands on Rider_Selection. Each further Back goes one
		// state lower. At MainMenu, Back opens the exit screen instead.
		menu.ShowLevelPrompt(true);
		menu.Back();
		Assert.Equal(Menu_Button_Manager.states.Rider_Selection, menu.currentState);
		menu.Back();
		Assert.Equal(Menu_Button_Manager.states.Garage_Bikes, menu.currentState);
		Assert.True(menu.garageUI.activeSelf);
		menu.Back();
		Assert.Equal(Menu_Button_Manager.states.MainMenu, menu.currentState);
		Assert.False(menu.garageUI.activeSelf || Bikes.startRot);
		Assert.Equal("main_Menu_Start", menu.startMenuAnimator.state);

		menu.Back();
		Assert.True(menu.exitScreenUI.activeSelf);
		menu.CancelExit();
		Assert.False(menu.exitScreenUI.activeSelf);
		menu.ConfirmExit();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void OpeningInTheGarageWithAllBikesBoughtSkipsThePromptAndTheAd() {
		PlayerPrefs.SetInt("IAP_AllBikes", 1);
		Scenes.Menu();
		// The flag is set after the scene loads but before the first frame runs, so Start sees it.
		Named("ILDS").GetComponent<ILDS>().openInGarage = true;
		Scenes.Frames(1);
		Menu_Button_Manager menu = Menu_Button_Manager.instance;

		Assert.Equal(Menu_Button_Manager.states.Garage_Bikes, menu.currentState);
		Assert.False(menu.UnlockVehiclePrompt.activeSelf);
		Assert.DoesNotContain("play interstitial", log.ToString());
	}

	[Fact]
	public void SettingsToggleGraphicsStoreInvertedVolumesAndResetWipesData() {
		Menu_Button_Manager menu = Menu();

		// Each call flips between LOW and HIGH. GP_Gra stores 1 for LOW.
		menu.ChangeGraphics();
		Assert.Equal("LOW", menu.graphicLevelTxt.text);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.Equal(1, PlayerPrefs.GetInt("GP_Gra"));
		menu.ChangeGraphics();
		Assert.Equal("HIGH", menu.graphicLevelTxt.text);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Equal(0, PlayerPrefs.GetInt("GP_Gra"));

		// Sound is stored inverted, so 0.25 is saved as 0.75 while the listener gets 0.25. Music
		// follows the same rule, and 0.5 maps to itself.
		menu.soundSlider.value = 0.25f;
		menu.musicSlider.value = 0.5f;
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("GP_Vol"));
		Assert.Equal(0.25f, AudioListener.volume);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("MU_Vol"));

		menu.ResetData();
		Assert.False(PlayerPrefs.HasKey("GP_Vol") || PlayerPrefs.HasKey("PL_Money"));
		PlayerPrefs.SetInt("PL_Money", 5);
		menu.ResetAllData();
		Assert.False(PlayerPrefs.HasKey("PL_Money"));
	}

	[Fact]
	public void StatsShowRacesWinsPercentageAndCrashes() {
		Menu_Button_Manager menu = Menu();
		// With no races played, the win rate shows "-" instead of a division. 3 wins in 4 races
		// gives 75.00%, with two decimals.
		menu.ShowStats(true);
		Assert.Equal("-", menu.winPercText.text);

		PlayerPrefs.SetInt("STAT_Rac", 4);
		PlayerPrefs.SetInt("STAT_Won", 3);
		PlayerPrefs.SetInt("STAT_Cra", 2);
		menu.ShowStats(true);
		Assert.True(menu.statsWindow.activeSelf);
		Assert.Equal(new[] { "4", "3", "75.00%", "2" }, new[] { menu.gamesPlayedTxt.text, menu.gamesWonTxt.text, menu.winPercText.text, menu.crashesTxt.text });
	}

	[Fact]
	public void BonusLinksPayAndOpenTheirPages() {
		Menu_Button_Manager menu = Menu();
		// URL_Games picks which game icon and link are offered.
		PlayerPrefs.SetInt("URL_Games", 1);
		menu.ShowBonusScreen(true);
		Assert.Same(menu.gameIcons[1], menu.gameImageIcon.sprite);

		menu.OpenFBURL();
		menu.OpenYTURL();
		menu.OpenGameURL();
		// The 200 start bonus plus 1000 each for the Facebook and YouTube links and 5000 for the
		// game link.
		Assert.Equal(200 + 1000 + 1000 + 5000, PlayerPrefs.GetInt("PL_Money"));
		Assert.Equal(2, PlayerPrefs.GetInt("URL_Games"));
		Assert.False(menu.bonusWindow.activeSelf);
		// A second game link opens the next game's page but leaves the counter at 2.
		menu.OpenGameURL();
		Assert.Equal(2, PlayerPrefs.GetInt("URL_Games"));
		Assert.Equal(new[] { menu.fbURL, menu.ytURL, menu.gameURLs[1], menu.gameURLs[2] }, Application.openedURLs.Skip(Application.openedURLs.Count - 4));

		menu.MoreGames();
		menu.Open_PP_URL();
		menu.OfflineAD();
		Assert.Equal(new[] { menu.moreGamesURL, menu.ppURL, menu.exitAdURL }, Application.openedURLs.Skip(Application.openedURLs.Count - 3));
		menu.ShowPP(true);
		Assert.True(menu.PP_UI.activeSelf);
		Assert.Equal("v" + Application.version, menu.pp_VersionText.text);
		Assert.Equal("Left_Float", menu.pp_Screen_Anime.state);
		menu.ShowPP(false);
		Assert.Equal("Right_Float", menu.pp_Screen_Anime.state);
	}

	[Fact]
	public void PromptsShowWithTheirTweensRestartedAndFreeCoinsNoPlaysTheStoredLevel() {
		Menu_Button_Manager menu = Menu();
		// Each shown prompt restarts its tween exactly once.
		menu.AllPromptActive(true);
		menu.NoAdPromptActive(true);
		menu.FreeCoinActive(true);
		Assert.True(new[] { menu.UnlockGamePrompt, menu.UnlockVehiclePrompt, menu.UnlockLevelPrompt, menu.NoAdPrompt, menu.FreeCoinPrompt }.All(p => p.activeSelf));
		Assert.True(new[] { menu.UnlockGameAnimate, menu.UnlockVehicleAnimate, menu.UnlockLevelAnimate, menu.NoAdAnimate, menu.FreeCoinAnimate }.All(t => t.restarts == 1));
		menu.ShowIAP(true);
		Assert.True(menu.IAP_UI.activeSelf);

		// Yes requests rewarded video 3 and pays nothing at once. No copies lvlnum into LE_Ch and
		// loads the Racing scene.
		menu.FreeCoinPromptYesNo(true);
		Assert.Contains("rewarded video 3", log.ToString());
		Assert.Equal(200, PlayerPrefs.GetInt("PL_Money"));

		PlayerPrefs.SetInt("lvlnum", 3);
		menu.FreeCoinPromptYesNo(false);
		Assert.False(menu.FreeCoinPrompt.activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt("LE_Ch"));
		Assert.Equal("Racing", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ChoosingALevelStoresItAndLoadsTheRace() {
		Menu_Button_Manager menu = Menu();
		// Level 4 is stored in ILDS settings and LE_Ch, and Racing loads. One frame later the race
		// manager exists and the menu manager is gone.
		Level_Manager.instace.ChooseLevelNew(4);
		Assert.Equal(4, ILDS.myInstance.settings.levelChosen);
		Assert.Equal(4, PlayerPrefs.GetInt("LE_Ch"));
		Assert.Equal("Racing", SceneManager.GetActiveScene().name);
		Scenes.Frames(1);
		Assert.NotNull(Object.FindObjectOfType<Race_Manager>());
		Assert.Null(Object.FindObjectOfType<Menu_Button_Manager>());

		// Back in the menu, stored level 4 is shown as "5".
		Assert.Equal("5", Menu().LevelText.text);
		Menu_Button_Manager.instance.LoadImpossible();
		Assert.Equal("Impossible", SceneManager.GetActiveScene().name);
		Menu().LoadChallenge();
		Assert.Equal("Challenge", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void TheFirstSettingsObjectIsKeptAcrossLoadsAndASecondIsDestroyed() {
		Menu();
		ILDS first = ILDS.myInstance;
		// The first ILDS survives the race load. The copy in the reloaded menu is removed, leaving
		// the first as the only one found.
		first.settings.levelChosen = 7;
		Level_Manager.instace.ChooseLevelNew(7);
		Scenes.Frames(1);
		Menu();

		Assert.Same(first, ILDS.myInstance);
		Assert.True(first != null);
		Assert.True(Named("ILDS") == null);
		Assert.Same(first, Object.FindObjectOfType<ILDS>());
	}

	[Fact]
	public void ParallaxLayersFollowTheTiltAndCamModeTurnsTheCamera() {
		Scenes.Menu();
		Menu_Parralex parallax = Named("Parallax").GetComponent<Menu_Parralex>();
		// After 120 frames the layers settle with x moved opposite to the tilt. The last layer
		// sits at -0.25 for an x tilt of 0.5, and the UI layer moves six times as far, to -1.5.
		Input.acceleration = new Vector3(0.5f, 0.2f, -0.4f);
		Scenes.Frames(120);
		Assert.Equal(-0.25f, parallax.lastLayer.position.x, 3);
		Assert.Equal(0.1f, parallax.lastLayer.position.z, 3);
		Assert.Equal(-1.5f, parallax.uiLayer.position.x, 3);
		Assert.Equal(-1.2f, parallax.uiLayer.position.z, 3);

		// Engine.Reset gives a fresh menu. In CamMode an x tilt of -0.3 turns the camera's yaw to
		// 359.7 and leaves the UI layer at 0.
		Engine.Reset();
		Scenes.Menu();
		parallax = Named("Parallax").GetComponent<Menu_Parralex>();
		parallax.CamMode = true;
		Input.acceleration = new Vector3(-0.3f, 0, 0);
		Scenes.Frames(120);
		Assert.Equal(359.7f, parallax.mainCamera.localEulerAngles.y, 3);
		Assert.Equal(0, parallax.uiLayer.position.x);
	}
}
