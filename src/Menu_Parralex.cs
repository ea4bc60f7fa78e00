/*
 * Gives the menu a tilt-driven parallax. Start captures the four layers' positions or, in CamMode,
 * the camera's rotation; each frame, Update then eases them toward that rest pose plus an offset
 * scaled by each layer's multiplier. The offset comes from the device accelerometer while
 * onAndroid is set, which Start does, and from the Horizontal/Vertical input axes otherwise.
 */
using UnityEngine;

public class Menu_Parralex : MonoBehaviour {

    public Transform lastLayer;
    public Transform midLayer;
    public Transform firstLayer;
    public Transform uiLayer;

    private bool onAndroid;

    public float lastincreaseMultiplier;
    public float middleincreaseMultiplier;
    public float firstincreaseMultiplier;
    public float uiIncreasedMultiplier;
    private Vector3 initLLPos;
    private Vector3 initMLPos;
    private Vector3 initFLPos;
    private Vector3 initUIPos;

    private Vector3 initCamRot;

    /// <summary>
    /// Chooses between moving the layers and rotating the camera; Start only records the rest
    /// values for the chosen mode.
    /// </summary>
    public bool CamMode;

    public Transform mainCamera;

    void Start () {
        if (!CamMode)
        {
            initFLPos = firstLayer.position;
            initMLPos = midLayer.position;
            initLLPos = lastLayer.position;
            initUIPos = uiLayer.position;
        }
        else
        {
            initCamRot = mainCamera.localEulerAngles;
        }
       
        onAndroid = true;
       

    }
	
	void Update ()
    {
        if (!CamMode)
        {
            if (onAndroid)
            {
                // Tilting right (positive x) shifts the layer left, by an amount scaled with its
                // multiplier. This layer uses acceleration.y for depth, while the others use z. A
                // t of deltaTime * 10 makes each frame close part of the gap.
                lastLayer.position = Vector3.Lerp(lastLayer.position, initLLPos + new Vector3(-Input.acceleration.x * lastincreaseMultiplier, 0, Input.acceleration.y * lastincreaseMultiplier), Time.deltaTime * 10);
                midLayer.position = Vector3.Lerp(midLayer.position, initMLPos + new Vector3(-Input.acceleration.x * middleincreaseMultiplier, 0, +Input.acceleration.z * middleincreaseMultiplier), Time.deltaTime * 10);
                firstLayer.position = Vector3.Lerp(firstLayer.position, initFLPos + new Vector3(-Input.acceleration.x * firstincreaseMultiplier, 0, Input.acceleration.z * firstincreaseMultiplier), Time.deltaTime * 10);
                uiLayer.position = Vector3.Lerp(uiLayer.position, initUIPos + new Vector3(-Input.acceleration.x * uiIncreasedMultiplier, 0, Input.acceleration.z * uiIncreasedMultiplier), Time.deltaTime * 10);
            }
            else
            {
                lastLayer.position = Vector3.Lerp(lastLayer.position, initLLPos + new Vector3(-Input.GetAxis("Horizontal") * lastincreaseMultiplier, 0, Input.GetAxis("Vertical") * lastincreaseMultiplier), Time.deltaTime * 10);
                midLayer.position = Vector3.Lerp(midLayer.position, initMLPos + new Vector3(-Input.GetAxis("Horizontal") * middleincreaseMultiplier, 0, +Input.GetAxis("Vertical") * middleincreaseMultiplier), Time.deltaTime * 10);
                firstLayer.position = Vector3.Lerp(firstLayer.position, initFLPos + new Vector3(-Input.GetAxis("Horizontal") * firstincreaseMultiplier, 0, Input.GetAxis("Vertical") * firstincreaseMultiplier), Time.deltaTime * 10);
                // Unlike the other layers, the UI layer moves vertically on the Vertical axis
                // instead of in depth.
                uiLayer.position = Vector3.Lerp(uiLayer.position, initUIPos + new Vector3(-Input.GetAxis("Horizontal") * uiIncreasedMultiplier, Input.GetAxis("Vertical") * uiIncreasedMultiplier, 0), Time.deltaTime * 10);

            }
        }
        else
        {
            if(onAndroid)
            {
                // Each angle is eased with LerpAngle, so it takes the short way across 0 and 360 degrees.
                Vector3 camRot = mainCamera.localEulerAngles;
                // Only the yaw is offset, by the sideways tilt scaled by middleincreaseMultiplier;
                // x and z stay at their rest values.
                Vector3 camTarget = initCamRot + new Vector3(0, Input.acceleration.x * middleincreaseMultiplier, 0);
                mainCamera.localEulerAngles = new Vector3(Mathf.LerpAngle(camRot.x, camTarget.x, Time.deltaTime * 10), Mathf.LerpAngle(camRot.y, camTarget.y, Time.deltaTime * 10), Mathf.LerpAngle(camRot.z, camTarget.z, Time.deltaTime * 10));
            }
            else
            {
                // Axis input yaws the camera by Horizontal times middleincreaseMultiplier, eased
                // toward that target with Vector3.Lerp.
                mainCamera.localEulerAngles = Vector3.Lerp(mainCamera.localEulerAngles, initCamRot + new Vector3(0, Input.GetAxis("Horizontal") * middleincreaseMultiplier, 0), Time.deltaTime * 10);
            }
        }

    }
}
