/*
 * Runs the main menu of a bike game. Start reads saved settings, money, rider skin and level
 * progress from PlayerPrefs, hides every panel and may jump straight into the garage. After that,
 * button handlers open and close screens and purchase prompts. currentState records which screen
 * is in front: Update uses it to ease the camera yaw and refresh the rider buy button, and Back,
 * which also runs on Escape, uses it to step back one screen. Money, unlocks, graphics level,
 * volumes and stats are read and written directly through PlayerPrefs keys, and Awake exposes the
 * object through the static instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Garage_Manager;
using DG.Tweening;

public class Menu_Button_Manager : MonoBehaviour {


	public static Menu_Button_Manager instance;

    [Header("IAP Prompt")]
    public GameObject UnlockVehiclePrompt;
    public GameObject UnlockGamePrompt;
    public GameObject UnlockLevelPrompt;
    public GameObject NoAdPrompt;
    public GameObject FreeCoinPrompt;

    public GameObject LoadingPanel;

    public DOTweenAnimation UnlockVehicleAnimate;
    public DOTweenAnimation UnlockGameAnimate;
    public DOTweenAnimation UnlockLevelAnimate;
    public DOTweenAnimation NoAdAnimate;
    public DOTweenAnimation FreeCoinAnimate;

    [Header("UI_Elements")]
	public GameObject levelPromptScreen;
    public GameObject settingsScreen;       //Settings screen object
	public GameObject garageUI;				//Garage Bike screen object
    public GameObject riderSelectionUI;     //Rider Selection screen object
    public GameObject IAP_UI;               //IAP Prompt screen object
    public GameObject PP_UI;                //Privacy Policy screen object
    public GameObject exitScreenUI;         //Exit Screen object
    public GameObject statsWindow;          //Stats Windows on main menu
    public GameObject combosWindow;         //Combos screen on main menu
    public GameObject bonusWindow;         //Bonus screen on main menu
    [Tooltip("GraphicsSettings")]
    public bool highGraphics;				// true if high graphics - false otherwise
    /// <summary>
    /// PlayerPrefs key for the graphics level: a stored 0, or no key at all, means high, and 1
    /// means low.
    /// </summary>
    public string grahicsPP;                // Player Prefs key name
    public Text graphicLevelTxt;            // Show the graphic level text on settings screen (High/Low)
    public ILDS theIDLS;                    // IDLS Object

    public Animator startMenuAnimator;      // Start Menu Animator
    
    public Animator pp_Screen_Anime;        // Privacy Policy Animator
    public Text pp_VersionText;             // Show Version Text

    #region ScenesNames
    public string impossibleScene;
    public string challengeScene;
    public string racingScene;
    #endregion
    /// <summary>
    /// Screens the menu can show; Back switches on the current value to decide what to close next.
    /// </summary>
    public enum states
    {
        MainMenu,
        Garage_Bikes,
        Rider_Selection,
        Levels,
		Levels2
    }
    public string moreGamesURL;
    public string ppURL;

    public states currentState;


	public Slider soundSlider;
	public Slider musicSlider;

    [Header("Camera shift in Rider Selection")]
    public float origY = 0;
    public float RidersY;
    public Camera mainCam;
    public Rider_Idles_Garage theRIG;

    public Material RiderMat;

    /// <summary>
    /// riderDresses and riderCosts are both indexed by dressIndex, and indices 1 to 4 pair with the
    /// unlock keys RI_1 to RI_4.
    /// </summary>
    public Texture[] riderDresses;
    public int dressIndex;

    public GameObject buyBTN;

	public Text riderCostText;

	public int[] riderCosts; 

    [Header("Stats Window Texts")]
    public Text gamesPlayedTxt;
    public Text gamesWonTxt;
    public Text crashesTxt;
    public Text winPercText;

    [Header("Bonus URLs")]
    public string fbURL;
    [Header("Bonus URLs")]
    public string ytURL;
    /// <summary>
    /// gameURLs and gameIcons share the index stored under URL_Games, so the bonus icon matches the
    /// next link to be opened.
    /// </summary>
    public string[] gameURLs;
    public Sprite[] gameIcons;
    public string exitAdURL;
    public Image exitIMG;
    public Image gameImageIcon;

    [Header("Racing Bike Setup")]
    public Text LevelText;
    public Image LevelBar;

    void Awake()
    {
        instance = this;
    }


    void Start()
	{
        // The all-in-one unlock prompt is offered only after the myconcent key has been stored.
        if (PlayerPrefs.HasKey("myconcent"))
        {
            PlayerAllGameCall();
        }
		// Every panel starts hidden; the openInGarage path below can reopen the garage.
		levelPromptScreen.SetActive(false);
        settingsScreen.SetActive(false);
        garageUI.SetActive(false);
        riderSelectionUI.SetActive(false);
        IAP_UI.SetActive(false);
        PP_UI.SetActive(false);
        exitScreenUI.SetActive(false);
        statsWindow.SetActive(false);
        combosWindow.SetActive(false);
        bonusWindow.SetActive(false);

        // Resets the time scale to normal so that Update's deltaTime-based easing and the menu
        // animations run at full speed.
        Time.timeScale = 1.0f;
        currentState = states.MainMenu;

        // A missing First_Bonus key reads as 0, so the first launch adds 200 to PL_Money and sets
        // the flag so the bonus is not granted again until the data is deleted.
        if(PlayerPrefs.GetInt("First_Bonus") == 0)
        {
            int m = PlayerPrefs.GetInt("PL_Money");
            m += 200;
            PlayerPrefs.SetInt("PL_Money", m);
            PlayerPrefs.SetInt("First_Bonus", 1);
        }

        // theIDLS is looked up here, before the openInGarage check, because StartAnimMenuClosing
        // also reads theIDLS.openInGarage.
        theIDLS = FindObjectOfType<ILDS>();

        if(theIDLS.openInGarage)
        {
            StartAnimMenuClosing();
        }

        // A missing key reads as 0, so a fresh install starts on quality level 2 with the HIGH
        // label; ChangeGraphics keeps the same 0/1 mapping.
        if (PlayerPrefs.GetInt(grahicsPP) == 0)
        {
            highGraphics = true;
            QualitySettings.SetQualityLevel(2);
            graphicLevelTxt.text = "HIGH";
            theIDLS.ApplyGraphicSettings(0);
        }
        else
        {
            highGraphics = false;
            QualitySettings.SetQualityLevel(0);
            graphicLevelTxt.text = "LOW";
            theIDLS.ApplyGraphicSettings(1);
        }


		// Volumes are stored inverted, so a missing key (0) gives full volume; for example, a
		// stored 0.7 puts the slider and listener at 0.3.
		float scaleG = PlayerPrefs.GetFloat("GP_Vol");
		soundSlider.value = 1 - (scaleG);
		AudioListener.volume = 1 - (scaleG);
		// The listener is added after the slider value is set, so restoring the saved value does
		// not call OnSoundChanged and write it back.
		soundSlider.onValueChanged.AddListener(delegate {OnSoundChanged(soundSlider.value);});

		float scaleM = PlayerPrefs.GetFloat("MU_Vol");
		musicSlider.value = 1 - (scaleM);
		musicSlider.onValueChanged.AddListener(delegate {OnMusicChanged(musicSlider.value);});

        // The last chosen skin is applied at once; RI_Las is saved again only when the level
        // prompt opens.
        dressIndex = PlayerPrefs.GetInt("RI_Las");
        RiderMat.mainTexture = riderDresses[dressIndex];

        buyBTN.SetActive(false);

        // The stored level is zero-based, so LE_Ch = 4 shows "5" and fills the bar to 0.5, and a
        // missing key shows "1" with a fill of 0.1.
        float level = PlayerPrefs.GetInt("LE_Ch") + 1;
        LevelText.text = level.ToString("F0");
        LevelBar.fillAmount = level / 10f;
	}

    /// <summary>
    /// Opens the game unlock prompt only while IAP_AllIn1 is still 0, that is, unbought or never
    /// set.
    /// </summary>
    public void PlayerAllGameCall()
    {
        if (PlayerPrefs.GetInt("IAP_AllIn1") == 0)
        {
            GamePromptActive(true);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }

        if(currentState == states.Rider_Selection)
        {
            // LerpAngle takes the short way around 360 degrees; with t = deltaTime * 10, at 60 fps
            // each frame closes about a sixth of the remaining gap to RidersY.
            mainCam.transform.localEulerAngles = new Vector3(mainCam.transform.localEulerAngles.x, Mathf.LerpAngle(mainCam.transform.localEulerAngles.y, RidersY, Time.deltaTime * 10), mainCam.transform.localEulerAngles.z);

            // Runs every frame, so the buy button and price follow the skin chosen with
            // Next/PrevRiderSkin. Index 0 never shows the button, and indices 1 to 4 show it only
            // while their RI_n key is not 1.
            if(dressIndex == 0)                                 // Default Rider
            {
                buyBTN.SetActive(false);
            }
            if(dressIndex == 1)                                 // Rider 2
            {
                if(PlayerPrefs.GetInt("RI_1") == 1)
                {
                    buyBTN.SetActive(false);
                }
                else
                {
                    buyBTN.SetActive(true);
                }
                
                riderCostText.text = riderCosts[dressIndex].ToString();
            }
            else if (dressIndex == 2)                           // Rider 3
            {
                if (PlayerPrefs.GetInt("RI_2") == 1)
                {
                    buyBTN.SetActive(false);
                }
                else
                {
                    buyBTN.SetActive(true);
                }

                riderCostText.text = riderCosts[dressIndex].ToString();
            }
            else if (dressIndex == 3)                           // Rider 4
            {
                if (PlayerPrefs.GetInt("RI_3") == 1)
                {
                    buyBTN.SetActive(false);
                }
                else
                {
                    buyBTN.SetActive(true);
                }

                riderCostText.text = riderCosts[dressIndex].ToString();
            }
            else if (dressIndex == 4)                           // Rider 5
            {
                if (PlayerPrefs.GetInt("RI_4") == 1)
                {
                    buyBTN.SetActive(false);
                }
                else
                {
                    buyBTN.SetActive(true);
                }

                riderCostText.text = riderCosts[dressIndex].ToString();
            }
        }

        if(currentState == states.Garage_Bikes)
        {
            // Same easing as the rider screen, but back toward origY, so leaving rider selection
            // swings the camera back.
            mainCam.transform.localEulerAngles = new Vector3(mainCam.transform.localEulerAngles.x, Mathf.LerpAngle(mainCam.transform.localEulerAngles.y, origY, Time.deltaTime * 10), mainCam.transform.localEulerAngles.z);
        }
    }



	public void ResetData()
	{
		PlayerPrefs.DeleteAll();
	}


    /// <summary>
    /// Switches the game, vehicle and level unlock prompts together; the no-ads and free-coin
    /// prompts are not included.
    /// </summary>
    public void AllPromptActive(bool active)
    {
        GamePromptActive(active);
        VehiclePromptActive(active);
        LevelPromptActive(active);
    }

    /// <summary>
    /// Like the other prompt toggles, this restarts the tween on both show and hide.
    /// </summary>
    public void VehiclePromptActive(bool Active)
    {
        UnlockVehiclePrompt.SetActive(Active);
        UnlockVehicleAnimate.DORestart();
    }
	public void GamePromptActive(bool Active)
	{
		UnlockGamePrompt.SetActive(Active);
		UnlockGameAnimate.DORestart();
	}
	public void LevelPromptActive(bool Active)
	{
		UnlockLevelPrompt.SetActive(Active);
        UnlockLevelAnimate.DORestart();
    }

	public void NoAdPromptActive(bool Active)
	{
		NoAdPrompt.SetActive(Active);
        NoAdAnimate.DORestart();
    }

	/// <summary>
	/// Called with true for "yes" and false for "no" on the free-coin prompt.
	/// </summary>
	public void FreeCoinPromptYesNo(bool Active)
	{
		if (Active) {
			// Starts a rewarded ad with the argument 3; the prompt stays open on this path.
			Unity_Ads_Manager.instance.UnityRewardAdCall (3);
		} else {
			FreeCoinActive (false);
			// Declining closes the prompt and continues into the level number saved under lvlnum.
			Level_Manager.instace.ChooseLevelNew (PlayerPrefs.GetInt("lvlnum"));
		}
	}

	public void FreeCoinActive(bool Active)
	{
		FreeCoinPrompt.SetActive(Active);
        FreeCoinAnimate.DORestart();
    }


    public void StartAnimMenuOpening()
    {
        startMenuAnimator.Play("main_Menu_Start");
    }
    /// <summary>
    /// Moves from the start menu into the bike garage: it shows an ad through chart_Ads, offers the
    /// all-bikes unlock if IAP_AllBikes is 0, plays the closing animation and turns on garage
    /// rotation.
    /// </summary>
    public void StartAnimMenuClosing()
    {
		chart_Ads.Instance.ShowAds ();

		if(PlayerPrefs.GetInt("IAP_AllBikes") == 0)
        {
            VehiclePromptActive(true);
        }

        startMenuAnimator.Play("main_Menu_End");

        GetComponent<Garage_Manager_Bikes>().startRot = true;
        garageUI.SetActive(true);
        currentState = states.Garage_Bikes;

        // When Start jumps straight into the garage (openInGarage), the interstitial is skipped.
        if (!theIDLS.openInGarage)
        {
            adMobManager.myAdmobInstance.ShowInterAdPlay();
        }
        
    }

    /// <summary>
    /// true swaps the garage panel for rider selection and stops bike rotation; false swaps back
    /// and restarts it.
    /// </summary>
    public void ShowRiderSelection(bool flag)
    {
        garageUI.SetActive(!flag);
        riderSelectionUI.SetActive(flag);

        GetComponent<Garage_Manager_Bikes>().startRot = !flag;

        if (flag)
        {
            currentState = states.Rider_Selection;

            // The bike shown in the garage becomes the chosen bike, both in theIDLS settings and
            // under BI_Las.
            int bikeIndex = GetComponent<Garage_Manager_Bikes>().currentBikeIndex;

            theIDLS.settings.bikeIndex = bikeIndex;
            PlayerPrefs.SetInt("BI_Las", bikeIndex);
        }
        else
        {
            currentState = states.Garage_Bikes;
        }


    }
    public void ShowLevelPrompt(bool flag)
    {
        var cam = Camera.main.transform;
        // The pitch is forced to -90 on both open and close; Back then resets it to 14.5 for the
        // level states.
        cam.localEulerAngles = new Vector3(-90, cam.localEulerAngles.y, cam.localEulerAngles.z);

        levelPromptScreen.SetActive(flag);

        if (flag)
        {
            currentState = states.Levels;
            // The skin is saved only at this point, so browsing skins without opening the level
            // prompt is not stored.
            PlayerPrefs.SetInt("RI_Las", dressIndex);
        }
        else
        {
            currentState = states.Rider_Selection;
        }
    }
    public void ShowSettings(bool flag)
    {
        settingsScreen.SetActive(flag);
    }
	public void ShowIAP(bool flag)
	{
		IAP_UI.SetActive(flag);
	}

    /// <summary>
    /// Opening plays Left_Float and shows the app version; closing only plays Right_Float, and
    /// PP_UI itself is not deactivated here.
    /// </summary>
    public void ShowPP(bool flag)
    {
        if(flag)
        {
            PP_UI.SetActive(true);
            pp_Screen_Anime.Play("Left_Float");
            pp_VersionText.text = "v"+ Application.version;
        }
        else
        {
            pp_Screen_Anime.Play("Right_Float");
        }
    }

    public void Open_PP_URL()
    {
        Application.OpenURL(ppURL);
    }


    #region LoadScenes
    public void LoadImpossible()
    {
        SceneManager.LoadScene(impossibleScene);
    }
    public void LoadChallenge()
    {
        SceneManager.LoadScene(challengeScene);
    }
    public void LoadRacing()
    {
        SceneManager.LoadScene(racingScene);
    }
    #endregion


    /// <summary>
    /// Flips the level and applies it right away, saving 0 for high and 1 for low under grahicsPP,
    /// the same mapping Start reads.
    /// </summary>
    public void ChangeGraphics()
    {
        highGraphics = !highGraphics;

        if (highGraphics)
        {
            graphicLevelTxt.text = "HIGH";
            QualitySettings.SetQualityLevel(2);
            theIDLS.ApplyGraphicSettings(0);
            PlayerPrefs.SetInt(grahicsPP, 0);
        }
        else
        {
            graphicLevelTxt.text = "LOW";
            QualitySettings.SetQualityLevel(0);
            theIDLS.ApplyGraphicSettings(1);
            PlayerPrefs.SetInt(grahicsPP, 1);
        }
    }




    public void MoreGames()
    {
        Application.OpenURL(moreGamesURL);
    }
    /// <summary>
    /// Plays the skippable video before the exit screen, and the Escape key reaches this from the
    /// main menu state.
    /// </summary>
    public void Exit()
    {
        Unity_Ads_Manager.instance.SkipableVideo();

        exitScreenUI.SetActive(true);
    }
    public void ConfirmExit()
    {
        Application.Quit();
    }
    public void CancelExit()
    {
        exitScreenUI.SetActive(false);
    }
    public void OfflineAD()
    {
        Application.OpenURL(exitAdURL);
    }
    /// <summary>
    /// Each state closes its own screen and falls back one step: Garage_Bikes goes back to
    /// MainMenu, Rider_Selection to Garage_Bikes, and Levels to Rider_Selection through
    /// ShowLevelPrompt(false).
    /// </summary>
    public void Back()
    {
        switch (currentState)
        {
            case states.MainMenu:
                Exit();
                break;
            case states.Garage_Bikes:
                GetComponent<Garage_Manager_Bikes>().startRot = false;
                garageUI.SetActive(false);
                currentState = states.MainMenu;
                StartAnimMenuOpening();
                break;
            case states.Rider_Selection:
                ShowRiderSelection(false);
                break;
            case states.Levels:
                ShowLevelPrompt(false);

                var cam = Camera.main.transform;
                // Undoes the -90 pitch that ShowLevelPrompt sets, so the garage view faces forward
                // again.
                cam.localEulerAngles = new Vector3(14.5f, cam.localEulerAngles.y, cam.localEulerAngles.z);
                break;
            case states.Levels2:
				// Levels2 also closes Level_Manager's level list and shows an ad before returning
				// to rider selection.
				chart_Ads.Instance.ShowAds ();
				GetComponent<Level_Manager>().ShowLevels(false);
                ShowLevelPrompt(false);

                cam = Camera.main.transform;
                cam.localEulerAngles = new Vector3(14.5f, cam.localEulerAngles.y, cam.localEulerAngles.z);
                
                break;
        }
    }

	/// <summary>
	/// The listener volume follows the slider, and 1 - f is stored to keep the inverted format that
	/// Start reads.
	/// </summary>
	private void OnSoundChanged (float f){
		AudioListener.volume = f;

		PlayerPrefs.SetFloat("GP_Vol", 1 - f);

	}
	/// <summary>
	/// Only saves the music value; no audio source is changed here.
	/// </summary>
	private void OnMusicChanged (float f){
		PlayerPrefs.SetFloat ("MU_Vol", 1 - f);
	}


    /// <summary>
    /// Wraps past the last skin; with 5 dresses, index 4 becomes 0. ForceResetAnimation restarts
    /// the rider's idle animation.
    /// </summary>
    public void NextRiderSkin()
    {
        dressIndex += 1;
        if (dressIndex > riderDresses.Length - 1)
            dressIndex = 0;

        RiderMat.mainTexture = riderDresses[dressIndex];

        theRIG.ForceResetAnimation();
    }
    /// <summary>
    /// Wraps below zero; with 5 dresses, index 0 becomes 4.
    /// </summary>
    public void PrevRiderSkin()
    {
        dressIndex -= 1;
        if (dressIndex < 0)
            dressIndex = riderDresses.Length - 1;

        RiderMat.mainTexture = riderDresses[dressIndex];

        theRIG.ForceResetAnimation();
    }

	/// <summary>
	/// Checks that the balance covers the cost before calling ConfirmBuyRider; otherwise it shows a
	/// "Can't Buy" money dialogue with option set 0.
	/// </summary>
	public void BuyRider()
	{
		int amount = PlayerPrefs.GetInt("PL_Money");
		int cAmount = riderCosts[dressIndex];

		if (amount >= cAmount) {
			ConfirmBuyRider ();
		} else {
            Dialogue_Creator._dialogueInstance.options = 0;
			Dialogue_Creator._dialogueInstance.CreateMoneyDialogue ("Can't Buy", "Sorry, you don't have enough money to make the purchase!");
		}
	}

	/// <summary>
	/// Deducts the cost without checking the balance again and sets the unlock key for indices 1 to
	/// 4. Index 0 sets no key.
	/// </summary>
	public void ConfirmBuyRider()
	{
		int amount = PlayerPrefs.GetInt("PL_Money");
		int cAmount = riderCosts[dressIndex];

		amount -= cAmount;

		PlayerPrefs.SetInt ("PL_Money", amount);
		buyBTN.SetActive (false);

		if(dressIndex == 1)
		{
			PlayerPrefs.SetInt("RI_1", 1);
		}
		else if (dressIndex == 2)
		{
			PlayerPrefs.SetInt("RI_2", 1);
		}
		else if (dressIndex == 3)
		{
			PlayerPrefs.SetInt("RI_3", 1);
		}
		else if (dressIndex == 4)
		{
			PlayerPrefs.SetInt("RI_4", 1);
		}
	}

    public void ShowStats(bool flag)
    {
        statsWindow.SetActive(flag);

        if(flag)
        {
            int played = PlayerPrefs.GetInt("STAT_Rac");
            int won = PlayerPrefs.GetInt("STAT_Won");

            gamesPlayedTxt.text = played.ToString();
            gamesWonTxt.text = won.ToString();
            
            if(played != 0)
            {
                // The cast to float avoids integer division; for example, 3 wins in 4 races shows
                // "75.00%", and zero races shows "-".
                winPercText.text = (won / (float)played * 100f).ToString("F2") + "%";
            }
            else
            {
                winPercText.text = "-";
            }

            crashesTxt.text = PlayerPrefs.GetInt("STAT_Cra").ToString();
        }
    }

    public void ShowCombosWindow(bool flag)
    {
        combosWindow.SetActive(flag);
    }

    /// <summary>
    /// The icon comes from the same URL_Games index that OpenGameURL opens next.
    /// </summary>
    public void ShowBonusScreen(bool flag)
    {
        bonusWindow.SetActive(flag);

        if(flag)
        {
            int g = PlayerPrefs.GetInt("URL_Games");
            gameImageIcon.sprite = gameIcons[g];
        }
    }

    /// <summary>
    /// Adds 1000 to PL_Money on every call before opening the page.
    /// </summary>
    public void OpenFBURL()
    {
        int money = PlayerPrefs.GetInt("PL_Money");
        money += 1000;
        PlayerPrefs.SetInt("PL_Money", money);
        Application.OpenURL(fbURL);
    }

    public void OpenYTURL()
    {
        int money = PlayerPrefs.GetInt("PL_Money");
        money += 1000;
        PlayerPrefs.SetInt("PL_Money", money);
        Application.OpenURL(ytURL);
    }

    /// <summary>
    /// Each call adds 5000 to PL_Money and opens gameURLs[index]; the stored index moves on until
    /// the last entry and then stays there. For example, with 3 URLs, index 0 is saved as 1, while
    /// index 2 stays 2.
    /// </summary>
    public void OpenGameURL()
    {
        int index = PlayerPrefs.GetInt("URL_Games");
        int money = PlayerPrefs.GetInt("PL_Money");
        money += 5000;
        PlayerPrefs.SetInt("PL_Money", money);

        ShowBonusScreen(false);

        if (index < gameURLs.Length - 1)
        {
            PlayerPrefs.SetInt("URL_Games", index + 1);
            Application.OpenURL(gameURLs[index]);
        }
        else
        {
            Application.OpenURL(gameURLs[index]);
        }

        
        
    }

    /// <summary>
    /// Clears every PlayerPrefs key, the same as ResetData, so money, unlocks and settings return
    /// to the defaults Start assumes.
    /// </summary>
    public void ResetAllData()
    {
        PlayerPrefs.DeleteAll();
    }

}
