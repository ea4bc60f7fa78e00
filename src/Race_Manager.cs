using UnityEngine;

/// <summary>
/// Race state read by Graphics_Manger: the low FPS prompt is offered only once the race has
/// started.
/// </summary>
public class Race_Manager : MonoBehaviour {

	public bool raceStarted;
}
