/*
 * Exercises the shared dialog through its static members. Each test loads a scene, opens a dialog
 * with one of the CreateDialogue overloads or CreateMoneyDialogue, and checks the window, texts
 * and button layout before HideDialogue. Dialog.options selects what Dialogue_Yes does, so a test
 * sets it after opening the dialog and before pressing yes.
 */
using Garage_Manager;
using UnityEngine;
using Xunit;

public class DialogTests : SceneTest
{
	/// <summary>
	/// Button positions in the two-button layout. onePos is the centred slot used when a dialog
	/// shows a single button.
	/// </summary>
	static readonly Vector3 yesPos = new Vector3(-100, -100, 0);
	static readonly Vector3 noPos = new Vector3(100, -100, 0);
	static readonly Vector3 onePos = new Vector3(0, -100, 0);

	/// <summary>
	/// Positions are compared for hidden buttons too, so a form that moves a button it hides fails
	/// here.
	/// </summary>
	static void AssertButtons(bool yesShown, Vector3 yes, bool noShown, Vector3 no) {
		Assert.True(Dialog.dialogueWindow.activeSelf);
		Assert.Equal(yesShown, Dialog.yesBTN.gameObject.activeSelf);
		Assert.Equal(yes, Dialog.yesBTN.transform.localPosition);
		Assert.Equal(noShown, Dialog.noBTN.gameObject.activeSelf);
		Assert.Equal(no, Dialog.noBTN.transform.localPosition);
	}

	[Fact]
	public void DialogueYesActsOnItsOption() {
		// The 30000 starting money covers the 20000 scooter and leaves the 10000 checked below.
		// NextBike must run before Dialogue_Yes, because option 1 unlocks the bike shown at that
		// moment.
		Garage_Manager_Button garage = Garage(30000);
		Menu_Button_Manager menu = Menu_Button_Manager.instance;
		Dialog.CreateDialogue("Buy?", "Unlock the Scooter?", "Yes", "No");
		Dialog.options = 1;
		garage.NextBike();
		Dialog.Dialogue_Yes();
		Assert.Equal(1, PlayerPrefs.GetInt("UL_SC"));
		Assert.Equal(10000, PlayerPrefs.GetInt("PL_Money"));
		Assert.False(Dialog.dialogueWindow.activeSelf);

		// Option 2 buys the rider skin reached by NextRiderSkin, index 1, for 5000, which takes
		// 10000 down to 5000.
		Dialog.options = 2;
		menu.NextRiderSkin();
		Dialog.Dialogue_Yes();
		Assert.Equal(1, PlayerPrefs.GetInt("RI_1"));
		Assert.Equal(5000, PlayerPrefs.GetInt("PL_Money"));

		// Option 0 sends yes to the coin shop panel instead of a purchase.
		Dialog.options = 0;
		Dialog.Dialogue_Yes();
		Assert.True(menu.IAP_UI.activeSelf);
	}

	[Fact]
	public void EachFormLaysOutItsButtonsAndHideRestoresThem() {
		Menu();
		// The body-only form leaves the heading empty and keeps both buttons.
		Dialog.CreateDialogue("Plain");
		Assert.Equal("", Dialog.dialogueHeadingText.text);
		AssertButtons(true, yesPos, true, noPos);
		Dialog.HideDialogue();

		// true gives the single-button form, with yes hidden and no moved to the centre. false
		// keeps both buttons.
		Dialog.CreateDialogue("One", true);
		AssertButtons(false, yesPos, true, onePos);
		Dialog.HideDialogue();
		Dialog.CreateDialogue("Two", false);
		AssertButtons(true, yesPos, true, noPos);
		Dialog.HideDialogue();

		Dialog.CreateDialogue("One", true, "Close");
		Assert.Equal("Close", Dialog.noBTNText.text);
		AssertButtons(false, yesPos, true, onePos);
		Dialog.HideDialogue();
		Dialog.CreateDialogue("Two", false, "Close");
		AssertButtons(true, yesPos, true, noPos);
		Dialog.HideDialogue();

		Dialog.CreateDialogue("Title", "Body");
		Assert.Equal("Title", Dialog.dialogueHeadingText.text);
		Assert.Equal("Body", Dialog.dialogueContentText.text);
		AssertButtons(true, yesPos, true, noPos);
		Dialog.HideDialogue();

		// These calls reopen the window without HideDialogue, so each form must undo the layout
		// left by the one before.
		Dialog.CreateDialogue("Title", "Body", "Sure", "Later", false);
		Assert.Equal(new[] { "Sure", "Later" }, new[] { Dialog.yesBTNText.text, Dialog.noBTNText.text });
		AssertButtons(true, yesPos, true, noPos);
		Dialog.CreateDialogue("Title", "Body", "Sure", "Got it", true);
		AssertButtons(false, yesPos, true, onePos);
		Dialog.CreateDialogue("Title", "Body", "Sure", "Later");
		AssertButtons(true, yesPos, true, noPos);

		// The money form is the reverse: yes is centred and scaled to 1.5, and no is hidden.
		// HideDialogue must restore the position, scale and visibility.
		Dialog.CreateMoneyDialogue("Can't Buy", "More coins");
		AssertButtons(true, onePos, false, noPos);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), Dialog.yesBTN.transform.localScale);
		Dialog.HideDialogue();
		Assert.False(Dialog.dialogueWindow.activeSelf);
		Assert.True(Dialog.yesBTN.gameObject.activeSelf && Dialog.noBTN.gameObject.activeSelf);
		Assert.Equal(yesPos, Dialog.yesBTN.transform.localPosition);
		Assert.Equal(new Vector3(1, 1, 1), Dialog.yesBTN.transform.localScale);
	}
}
