/*
 * Throws volcano rocks at random intervals. When readyToThrow is set, ThrowRock spawns a randomly
 * sized copy at spawnPoint, pushes and spins it, schedules its destruction after rockLifetime and
 * starts a countdown. Update counts that down and re-arms the flag.
 */
using UnityEngine;

public class Eruption : MonoBehaviour {
	
	public GameObject volcanoRock;
	public Transform spawnPoint;
	public float throwForce;
	public Vector3 throwDirStart;
	public Vector3 throwDirEnd;
	public float minScale;
	public float maxScale;
	public float timeGap;
	private float throwTimer;
	
	public bool readyToThrow;
	public float rockLifetime = 3F;
	
	void Start () {
		readyToThrow = true;
	}
	
	void Update () {
	
		if (readyToThrow) {
			ThrowRock ();
		}
	
		if (throwTimer > 0) {
			throwTimer -= Time.deltaTime;
		}
		
		if (throwTimer <= 0) {
			throwTimer = 0;
		}
		
		// The flag is re-armed only after the timer has been clamped to zero, so the next throw
		// happens on the following frame.
		if (throwTimer == 0 && !readyToThrow) {
			readyToThrow = true;
		}
	}
	
	void ThrowRock () {
		
		readyToThrow = false;
		
		GameObject temp = Instantiate (volcanoRock, spawnPoint.position, Quaternion.identity);
		float rdRock = Random.Range (minScale, maxScale);
		temp.transform.localScale = new Vector3 (rdRock, rdRock, rdRock);
		
		Vector3 tempDir = new Vector3 (Random.Range (throwDirStart.x, throwDirEnd.x), Random.Range (throwDirStart.y, throwDirEnd.y), Random.Range (throwDirStart.z, throwDirEnd.z));
		
		temp.GetComponent<Rigidbody>().AddForce (tempDir * throwForce * Time.deltaTime, ForceMode.Impulse);
		temp.GetComponent<Rigidbody>().AddTorque (new Vector3 (Random.Range (-1F, 1F), Random.Range (-1F, 1F), Random.Range (-1F, 1F)) * throwForce, ForceMode.Impulse);
		
		Destroy (temp, rockLifetime);
		
		// Sets the gap before the next throw, e.g. a timeGap of 2 gives 2 to 3 seconds.
		throwTimer = Random.Range (timeGap, timeGap + 1F);
	}
	
	void OnDrawGizmos () {
		Gizmos.DrawRay (spawnPoint.position, throwDirStart * 100);
		Gizmos.DrawRay (spawnPoint.position, throwDirEnd * 100);
	}
}
