using UnityEngine;

/// <summary>
/// The level list on the menu. Needs a Menu_Button_Manager on the same object.
/// </summary>
public class Level_Manager : MonoBehaviour {

	public static Level_Manager instace;

	public GameObject levelsScreen;			//Level list screen object

	void Awake () {
		instace = this;
	}

	/// <summary>
	/// Levels2 is the state Back undoes by hiding the list again.
	/// </summary>
	public void ShowLevels(bool flag) {
		levelsScreen.SetActive (flag);

		if (flag) {
			GetComponent<Menu_Button_Manager> ().currentState = Menu_Button_Manager.states.Levels2;
		} else {
			GetComponent<Menu_Button_Manager> ().currentState = Menu_Button_Manager.states.Levels;
		}
	}

	/// <summary>
	/// Stores the chosen level for the race and for the menu's level text, then loads the race.
	/// </summary>
	public void ChooseLevelNew(int level) {
		ILDS.myInstance.settings.levelChosen = level;
		PlayerPrefs.SetInt ("LE_Ch", level);

		GetComponent<Menu_Button_Manager> ().LoadingPanel.SetActive (true);
		GetComponent<Menu_Button_Manager> ().LoadRacing ();
	}
}
