using UnityEngine;

public class Bike_Manager : MonoBehaviour {

	/// <summary>
	/// Pausing stops game time; resuming runs it at normal speed again.
	/// </summary>
	public void PauseGame(bool flag) {
		if (flag) {
			Time.timeScale = 0.0f;
		} else {
			Time.timeScale = 1.0f;
		}
	}
}
