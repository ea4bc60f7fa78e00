/*
 * Drives one shared dialogue window. Callers fill in the heading, message and button labels
 * through the CreateDialogue overloads, which show either both buttons or a single button placed
 * at oneBTNPos. Start stores the button positions laid out in the scene. HideDialogue restores
 * that layout, shows both buttons and resets the yes button's scale. Dialogue_Yes hides the window
 * and then runs the action chosen by options.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Dialogue_Creator : MonoBehaviour {

	public GameObject dialogueWindow;
	public Text dialogueContentText;
	public Text dialogueHeadingText;
	public Button yesBTN;
	public Button noBTN;
	public Text yesBTNText;
	public Text noBTNText;

	/// <summary>
	/// Set by the caller before the dialogue is shown; 0, 1 and 2 select the yes action, and any
	/// other value makes Dialogue_Yes do nothing.
	/// </summary>
	[HideInInspector]
	public int options;

	/// <summary>
	/// Assigned in Start, so it stays null until this component's Start has run.
	/// </summary>
	public static Dialogue_Creator _dialogueInstance;
	public Vector3 oneBTNPos;
	private Vector3 initBTNPosNo;
	private Vector3 initBTNPosYes;
	
	void Start () {
		_dialogueInstance = this;
		dialogueWindow.SetActive (false);
		initBTNPosNo = noBTN.transform.localPosition;
		initBTNPosYes = yesBTN.transform.localPosition;
	}

	public void Dialogue_Yes() {
		switch (options) {

		case 0: //High Stake Godmode
			HideDialogue();
			FindObjectOfType<Menu_Button_Manager>().ShowIAP(true);
			break;

		case 1: //High Stake Bikes
			HideDialogue();
			// Cases 1 and 2 look their component up on this same GameObject, while case 0 searches
			// the whole scene.
			GetComponent<Garage_Manager.Garage_Manager_Button>().ConfirmPurhaseBike();
			break;

		case 2: //High Stake Riders
			HideDialogue();
			GetComponent<Menu_Button_Manager>().ConfirmBuyRider();
			break;

		default:
			break;
		}
	}

	public void HideDialogue() {
		dialogueWindow.SetActive (false);
		noBTN.transform.localPosition = initBTNPosNo;
		noBTN.gameObject.SetActive(true);

		yesBTN.transform.localPosition = initBTNPosYes;
		yesBTN.transform.localScale = new Vector3(1F, 1F, 1F);
		yesBTN.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// This overload and the heading/message one do not reactivate the yes button, so after a
	/// one-button dialogue they rely on HideDialogue having shown it again.
	/// </summary>
	public void CreateDialogue(string msg) {
		dialogueContentText.text = msg;
		dialogueWindow.SetActive (true);
		yesBTN.transform.localPosition = initBTNPosYes;
		dialogueHeadingText.text = string.Empty;
	}

	public void CreateDialogue(string msg, bool oneBTNMode) {
		dialogueHeadingText.text = string.Empty;
		dialogueContentText.text = msg;
		dialogueWindow.SetActive (true);

		if(!oneBTNMode) {
			yesBTN.transform.localPosition = initBTNPosYes;
		}
		else {
			yesBTN.gameObject.SetActive(false);
			noBTN.transform.localPosition = oneBTNPos;
		}
	}

	public void CreateDialogue(string msg, bool oneBTNMode, string btnText) {
		dialogueHeadingText.text = string.Empty;
		dialogueContentText.text = msg;
		dialogueWindow.SetActive (true);
		noBTNText.text = btnText;

		if(oneBTNMode) {
			yesBTN.gameObject.SetActive(false);
			noBTN.transform.localPosition = oneBTNPos;
		}
		else {
			yesBTN.transform.localPosition = initBTNPosYes;
		}
	}
	
	public void CreateDialogue(string heading, string msg) {
		dialogueHeadingText.text = heading;
		dialogueContentText.text = msg;
		dialogueWindow.SetActive (true);
		yesBTN.transform.localPosition = initBTNPosYes;
	}
	
	public void CreateDialogue(string heading, string msg, string yesTxt, string noTxt) {
		dialogueHeadingText.text = heading;
		dialogueContentText.text = msg;
		yesBTN.gameObject.SetActive (true);
		yesBTNText.text = yesTxt;
		noBTNText.text = noTxt;
		dialogueWindow.SetActive (true);
		noBTN.transform.localPosition = initBTNPosNo;
	}

	/// <summary>
	/// With oneBTN set, the yes label is left as it was and only the no button shows, moved to
	/// oneBTNPos.
	/// </summary>
	public void CreateDialogue(string heading, string msg, string yesTxt, string noTxt, bool oneBTN) {
		if(oneBTN == false) {
			noBTN.transform.localPosition = initBTNPosNo;
			dialogueHeadingText.text = heading;
			dialogueContentText.text = msg;
			yesBTNText.text = yesTxt;
			noBTNText.text = noTxt;
			dialogueWindow.SetActive(true);
		}
		else {
			dialogueHeadingText.text = heading;
			dialogueContentText.text = msg;
			noBTNText.text = noTxt;
			yesBTN.gameObject.SetActive(false);
			noBTN.transform.localPosition = oneBTNPos;
			dialogueWindow.SetActive(true);
		}
	}

	public void CreateMoneyDialogue(string heading, string msg) {
		dialogueHeadingText.text = heading;
		dialogueContentText.text = msg;
		// The reverse of one-button mode: the no button is hidden and the yes button takes
		// oneBTNPos at 1.5 times its size, which HideDialogue undoes.
		noBTN.gameObject.SetActive (false);
		yesBTN.transform.localPosition = oneBTNPos;
		yesBTN.transform.localScale = new Vector3(1.5F, 1.5F, 1.5F);
		yesBTNText.text = "BUY COINS";
		dialogueWindow.SetActive (true);
	}
}
