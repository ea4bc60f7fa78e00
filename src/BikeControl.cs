using UnityEngine;

/// <summary>
/// The rider's bike. speed is what the window obstacle scales its burst by, and fillNitro is set
/// when a nitro pickup is collected.
/// </summary>
public class BikeControl : MonoBehaviour {

	public float speed;
	public bool fillNitro;
}
