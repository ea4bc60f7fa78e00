using UnityEngine;

/// <summary>
/// The garage rider's idle animation; needs an Animator on the same object.
/// </summary>
public class Rider_Idles_Garage : MonoBehaviour {

	/// <summary>
	/// Restarts the animation from its default state, called on every change of dress.
	/// </summary>
	public void ForceResetAnimation() {
		GetComponent<Animator> ().Rebind ();
	}
}
