/*
 * Keeps the camera aimed at the scene's BikeControl object. When zoom is allowed and the camera is
 * flagged as displayed, it narrows the field of view toward minCamFOV; ResetZoom restores the
 * starting value.
 */
using UnityEngine;

public class followCam : MonoBehaviour {

	public Transform target;
	public bool allowZoom;
	public float zoomSpeed = 1F;
	public float minCamFOV = 14F;
	public bool cameraBeingDisplayed;

	private float initFOV;
	private Camera thisCam;

	void Start () {
		thisCam = GetComponent<Camera>();
		target = FindObjectOfType<BikeControl>().transform;
		initFOV = thisCam.fieldOfView;
	}
	
	void Update () {
		if(target != null) {
			transform.LookAt (target);
		}
		
		if (allowZoom) {
			if(target != null) {
				if(thisCam.fieldOfView > minCamFOV) {
					if(cameraBeingDisplayed) {
						thisCam.fieldOfView -= zoomSpeed;
					}
				}
			}
		}
	}

	public void ResetZoom() {
		if(thisCam != null) {
			thisCam.fieldOfView = initFOV;
		}
	}
}
