using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers lower graphics during a race and applies them to scene objects, quality level and the
/// persistent ILDS settings.
/// </summary>
public class Graphics_Manger : MonoBehaviour 
{
	ILDS theILDS;
	bool updateGraphics = true;
	public GameObject[] highGraphicsObjs;
	public GameObject[] lowGraphicsObjs;
	bool graphicsUpdatedOnce;

	public typeOfMods currentMode;

	public enum typeOfMods
	{
		Impossible,
		Challenge
	}

	float deltaTime;
	bool atLowSettings;
	public float startTimer = 5.0f;
	public GameObject FPS_WarningWindow;
	float timer;
	bool dontShowPromptAgain;
	Race_Manager theRM;

	// Use this for initialization
	void Start () 
	{

		theILDS = FindObjectOfType<ILDS> ();
		// "Gra_DSP" set to 1 means the player has already dismissed the low FPS prompt.
		if (PlayerPrefs.GetInt ("Gra_DSP") == 1) 
		{
			dontShowPromptAgain = true;
		} else 
		{
			dontShowPromptAgain = false;
		}
		// Without an ILDS the graphics are marked as already updated, so nothing tries to apply
		// them.
		if (theILDS == null) 
		{
			updateGraphics = false;
			Debug.Log ("Could'nt update graphics as ILDS was not found!");
			graphicsUpdatedOnce = true;
		}
		FPS_WarningWindow.SetActive (false);
		timer = startTimer;
		theRM = GetComponent<Race_Manager> ();

	}
	
	void Update () 
	{
		// The stored low choice is applied once after Start, and again after each UpdateGraphics.
		if (updateGraphics && !graphicsUpdatedOnce) 
		{
			if (PlayerPrefs.GetInt ("GP_Gra") == 1) 
			{
				ConfirmLowSettings ();
			}
			graphicsUpdatedOnce = true;
		}
		// Once startTimer has run out, the frame rate is checked every frame until the prompt is
		// dismissed for good or low settings are on.
		if (!dontShowPromptAgain && !atLowSettings) 
		{
			timer -= Time.deltaTime;
			if (timer <= 0) 
			{
				FPS_Graphics_Switch ();
			}
		}
	}

	public void UpdateGraphics()
	{
		graphicsUpdatedOnce = false;
	}

	void FPS_Graphics_Switch()
	{
		// Smooths frame time with a 10% moving average, so one slow frame does not set off the
		// prompt.
		deltaTime += (Time.unscaledDeltaTime- deltaTime) * 0.1f;
		float fps = 1.0f / deltaTime;

		// Below about 17 FPS, or on F4, the race is paused and the prompt shown, but only once the
		// race has started.
		if (fps <=17 || Input.GetKeyDown(KeyCode.F4))
		{
			if (theRM.raceStarted == true) 
			{
				Debug.Log ("FPS too low , need to apply low graphics !");
				GetComponent<Bike_Manager> ().PauseGame (true);
				FPS_WarningWindow.SetActive (true);
			}
		}

	}

	public void HideFPS_Window()
	{
		dontShowPromptAgain = true;
		PlayerPrefs.SetInt ("Gra_DSP", 1);
		timer = startTimer;
		FPS_WarningWindow.SetActive (false);
	}

	public void ConfirmLowSettings()
	{
		// Impossible mode swaps the high and low object sets; Challenge only turns off fog.
		if (currentMode == typeOfMods.Impossible) 
		{
			atLowSettings = true;
			foreach (GameObject g in highGraphicsObjs) 
			{
				g.SetActive (false);
			}
			foreach (GameObject g in lowGraphicsObjs) 
			{
				g.SetActive (true);
			}
		} else if (currentMode == typeOfMods.Challenge) 
		{
			atLowSettings = true;
			RenderSettings.fog = false;
		}
		QualitySettings.SetQualityLevel (0);
		if (theILDS != null) 
		{
			theILDS.ApplyGraphicSettings (1);
		}
		// Stores the low graphics choice under "GP_Gra" so it persists beyond this scene.
		PlayerPrefs.SetInt ("GP_Gra", 1);
	}

	public void ReInitializeFPS_Timer()
	{
		timer = startTimer;
	}
}
