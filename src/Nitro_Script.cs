/*
 * A bobbing pickup that sets fillNitro on a BikeControl collider that enters it and then hides
 * itself.
 */
using UnityEngine;

public class Nitro_Script : MonoBehaviour {

    void OnTriggerEnter(Collider col)
    {
        if(col.GetComponent<BikeControl>() != null)
        {
            col.GetComponent<BikeControl>().fillNitro = true;
            gameObject.SetActive(false);
        }
    }

    private Vector3 initPos;

	// Use this for initialization
	void Start () {
        initPos = transform.position;

	}
	
	// Update is called once per frame
	void Update () {
        // PingPong over 0.5 makes the height rise from 0 to 0.5 and back, one full cycle per
        // second.
        float cyclePos = Mathf.PingPong(Time.time, 0.5f);

        transform.position = initPos +  new Vector3(0, cyclePos, 0);
	}
}
