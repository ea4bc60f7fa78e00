/*
 * Keeps one instance alive across scene loads, reachable through myInstance, holding the chosen
 * graphics setting, bike index and level plus two flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ILDS : MonoBehaviour 
{
	private static ILDS _instance;
	public static ILDS myInstance{get{return _instance;}}

	[Tooltip("Settings:")]
	public gameSettings settings;
	public bool openInGarage;
	public bool shownSplashOnce;

	[System.Serializable]
	public class gameSettings
	{
		public typeOfGraphicSettings graphicSettings;
		public int bikeIndex;
		public int levelChosen;
		public enum typeOfGraphicSettings
		{
			Low = 0,
			High = 1
		}
	}

	void Awake()
	{
		DontDestroyOnLoad (gameObject);
		// The first instance wins; any later copy destroys itself.
		if (_instance != null) 
		{
			Destroy (gameObject);
		} else 
		{
			_instance = this;
		}
	}

	public void ApplyGraphicSettings(int i)
	{
		Debug.Log ("Did'nt applied graphic setttings");
	}
}
