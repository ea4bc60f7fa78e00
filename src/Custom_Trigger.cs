/*
 * Sets up, triggers and resets a scripted obstacle, with challengeNumber choosing the setup: 2 for
 * one falling stone, 7 for a set of rolling bodies, 9 for a Volcano_Rock object and -1 for every
 * Rigidbody under a window. OnEnable records the starting poses. OnTriggerEnter from an object
 * tagged Player sets the obstacle moving. ReinitializeObstacle puts it back at the recorded pose,
 * kinematic again, ready for the next trigger.
 */
using UnityEngine;

public class Custom_Trigger : MonoBehaviour {

	[Header("Challenge 2 Vars")]
	public Rigidbody fallingStone;
	public ParticleSystem rockSmoke;
	private Vector3 startPos;
	private Vector3 startRot;

	[Header("Challenge 7 Vars")]
	public Rigidbody[] rollingS;
	private Vector3[] rsStartPos;

	[Header("Window Vars")]
	public GameObject window;
	public Rigidbody[] allRB;
	private Vector3[] origPoss;
	private Vector3[] origRots;
	private bool movedOnce;

	/// <summary>
	/// Any value other than 2, 7, 9 or -1 makes all three methods do nothing.
	/// </summary>
	[Tooltip("Use -1 for windows")]
	public int challengeNumber = 2;

	public Volcano_Rock VolcanoRock;
	private Vector3 vrStartPos;
	
	void OnEnable() {
		if(challengeNumber == 2) {
			startPos = fallingStone.transform.position;
			startRot = fallingStone.transform.eulerAngles;
		}

		if(challengeNumber == 7) {
			rsStartPos = new Vector3[rollingS.Length];
			for (int i = 0; i < rollingS.Length; i++) {
				rsStartPos[i] = rollingS[i].transform.position;
			}
		}

		if(challengeNumber == 9) {
			vrStartPos = VolcanoRock.transform.position;
		}

		if(challengeNumber == -1) {
			// For windows the inspector array is replaced by the window's child bodies, so
			// origPoss and origRots line up index for index with allRB.
			allRB = window.transform.GetComponentsInChildren<Rigidbody>();
			origPoss = new Vector3[allRB.Length];
			origRots = new Vector3[allRB.Length];

			for(int i = 0; i < allRB.Length; i++) {
				origPoss[i] = allRB[i].transform.position;
				origRots[i] = allRB[i].transform.eulerAngles;
			}
		}
	}

	public void ReinitializeObstacle() {

		if(challengeNumber == 2) {
			fallingStone.gameObject.SetActive(false);
			fallingStone.transform.position = startPos;
			fallingStone.transform.eulerAngles = startRot;
			fallingStone.isKinematic = true;
			fallingStone.gameObject.SetActive(true);
		}

		if(challengeNumber == 7) {
			for (int i = 0; i < rollingS.Length; i++) {
				rollingS[i].gameObject.SetActive(false);
				rollingS[i].transform.position = rsStartPos[i];
				// Only positions are stored for this challenge, so rotation goes back to zero
				// local angles rather than to a recorded value.
				rollingS[i].transform.localEulerAngles = new Vector3(0,0,0);
				rollingS[i].isKinematic = true;
				rollingS[i].gameObject.SetActive(true);
			}
		}

		if(challengeNumber == 9) {
			VolcanoRock.gameObject.SetActive(false);
			VolcanoRock.transform.position = vrStartPos;
		}

		// Skipped until the window has been hit once, so saved poses are only written back after
		// the pieces have been pushed.
		if(challengeNumber == -1 && movedOnce) {
			int i = 0;
			foreach(Rigidbody thisRB in allRB) {
				thisRB.gameObject.SetActive(false);
				thisRB.transform.position = origPoss[i];
				thisRB.transform.eulerAngles = origRots[i];
				thisRB.isKinematic = true;
				thisRB.gameObject.SetActive(true);
				i++;
			}
		}

	}

	void OnTriggerEnter(Collider col) {
		if(col.tag == "Player") {
			if(challengeNumber == 2) {
				fallingStone.isKinematic = false;
				rockSmoke.Emit(100);
			}

			if(challengeNumber == 7) {
				for (int i = 0; i < rollingS.Length; i++) {
					rollingS[i].isKinematic = false;
				}
			}

			if(challengeNumber == 9) {
				VolcanoRock.gameObject.SetActive(true);
			}

			if(challengeNumber == -1) {
				movedOnce = true;
				foreach(Rigidbody thisRB in allRB) {
					thisRB.isKinematic = false;
					// The impulse points along the player's forward direction and scales with its
					// BikeControl speed, e.g. speed 20 gives every piece an impulse of magnitude
					// 20.
					float playerSpeed = col.GetComponent<BikeControl>().speed;
					thisRB.AddForce(col.transform.forward * playerSpeed, ForceMode.Impulse);
				}
			}
		}
	}

}
