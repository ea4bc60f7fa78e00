/*
 * Runs the garage screen for the bike chosen by the Garage_Manager_Bikes component on the same
 * object: switching bikes, respraying through three RGB sliders, buying upgrades and buying the
 * bike. The first Update that finds a bike loads the sliders from its material and then attaches
 * listeners. NextBike and PrevBike repeat that load between removing and re-adding the listeners.
 * All purchases read and write the balance stored in PlayerPrefs under PL_Money.
 */
using Garage_Manager;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Garage_Manager
{
	public class Garage_Manager_Button : MonoBehaviour {

		/// <summary>
		/// Supplies the selected bike, its index, lock state, price and upgrade config; assigned in
		/// Start, which Update and every handler rely on.
		/// </summary>
		Garage_Manager_Bikes theGMB;

		[Header ("For RGB Respray Sliders")]
		public GameObject resprayUI;
		public GameObject otherButtons;
		public Button customizeButton;
		public Slider redSliderRespray;
		public Slider greenSliderRespray;
		public Slider blueSliderRespray;
		public Button randomizeBTN;
		public Text redAmtText;
		public Text greenAmtText;
		public Text blueAmtText;
		/// <summary>
		/// Makes the first slider load and listener hookup in Update happen once; later bike
		/// changes go through NextBike and PrevBike.
		/// </summary>
		bool slidersUpdatedOnce;
		public Garage_Manager_BikeStats currentBike;

		[Header("Configuration Related")]
		public Image engineLevel;
		public Text engineUGCostText;
		public Image brakesLevel;
		public Text brakesUGCostText;
		public Image handlingLevel;
		public Text handlingUGCostText;
		/// <summary>
		/// True only during the 0.5 second window opened by StartRandomizationOfColor.
		/// </summary>
		bool randomizationStart; 

		[Header ("For bike purchasing")]
		public GameObject bikePurchaseBTN;
		public Text bikePurchaseText;



		// Use this for initialization
		void Start () 
		{
			theGMB = GetComponent<Garage_Manager_Bikes> ();
			ShowResprayUI (false);
			// Index 0 hides the customize button and every other index shows it; NextBike and
			// PrevBike apply the same rule after switching.
			if (theGMB.currentBikeIndex == 0) 
			{
				customizeButton.gameObject.SetActive (false);
			} else 
			{
				customizeButton.gameObject.SetActive (true);
			}

		}
		
		// Update is called once per frame
		void Update () {
			// Retried every frame until the selected bike carries a Garage_Manager_BikeStats.
			if (currentBike == null)
				currentBike = theGMB.currentBike.GetComponent<Garage_Manager_BikeStats> ();

			if (currentBike != null && slidersUpdatedOnce == false)
			{
				// Sliders are filled before listeners are attached, so loading the bike's own
				// color does not run OnValueChangedRGB.
				GetSliderValuesFromBike ();
				FillConfigDetailsForCurrentBike ();
				AddRGBListeners ();
				slidersUpdatedOnce = true;
			}

			// Checked every frame, so the purchase button and price follow the lock state without
			// an explicit refresh.
			if (theGMB.currentBikeLocked == true) 
			{
				bikePurchaseBTN.SetActive (true);
				bikePurchaseText.text = theGMB.currentBikePurchaseCost.ToString ();
			} else 
			{
				bikePurchaseBTN.SetActive (false);
			}

			if (randomizationStart == true) 
			{
				// Every frame of the window rerolls all three sliders; each change fires the
				// listeners, so the material flickers and keeps the last frame's values. The
				// randomize button stays disabled until the window closes.
				redSliderRespray.value = UnityEngine.Random.Range (0.0f, 1.0f);
				greenSliderRespray.value = UnityEngine.Random.Range (0.0f, 1.0f);
				blueSliderRespray.value = UnityEngine.Random.Range (0.0f, 1.0f);
				randomizeBTN.interactable = false;
			} else 
			{
				randomizeBTN.interactable = true;
			}

		}

		public void NextBike()
		{
			theGMB.NextBike ();
			if (theGMB.currentBikeIndex == 0) 
			{
				customizeButton.gameObject.SetActive (false);
			} else 
			{
				customizeButton.gameObject.SetActive (true);
			}
			currentBike = theGMB.currentBike.GetComponent<Garage_Manager_BikeStats> ();
			FillConfigDetailsForCurrentBike ();
			// AddListener accumulates, so without this removal each switch would add another call
			// of OnValueChangedRGB per slider change, and the load below would fire the old
			// listeners.
			RemoveRGBListeners ();
			GetSliderValuesFromBike ();
			AddRGBListeners ();
		}

		public void PrevBike()
		{
			theGMB.PrevBike ();
			if (theGMB.currentBikeIndex == 0) 
			{
				customizeButton.gameObject.SetActive (false);
			} else 
			{
				customizeButton.gameObject.SetActive (true);
			}
			currentBike = theGMB.currentBike.GetComponent<Garage_Manager_BikeStats> ();
			FillConfigDetailsForCurrentBike ();
			RemoveRGBListeners ();
			GetSliderValuesFromBike ();
			AddRGBListeners ();
		}

		public void ShowResprayUI(bool flag)
		{
			resprayUI.SetActive (flag);
			otherButtons.gameObject.SetActive (!flag);
		}

		private void OnValueChangedRGB()
		{
			Debug.Log ("listener was called!");
			// Writes an opaque color into the Material itself, so every renderer sharing it
			// changes. Labels truncate, e.g. 0.557 shows 55%.
			currentBike.Info.mainColorMat.color = new Color (redSliderRespray.value, greenSliderRespray.value, blueSliderRespray.value);
			redAmtText.text = ((int)(redSliderRespray.value * 100.0f)) + "%";
			greenAmtText.text = ((int)(greenSliderRespray.value * 100.0f)) + "%";
			blueAmtText.text = ((int)(blueSliderRespray.value * 100.0f)) + "%";
		}

		void AddRGBListeners()
		{
			redSliderRespray.onValueChanged.AddListener (delegate {OnValueChangedRGB (); });
			greenSliderRespray.onValueChanged.AddListener (delegate {OnValueChangedRGB (); });
			blueSliderRespray.onValueChanged.AddListener (delegate {OnValueChangedRGB (); });
		}

		void RemoveRGBListeners()
		{
			redSliderRespray.onValueChanged.RemoveAllListeners ();
			greenSliderRespray.onValueChanged.RemoveAllListeners ();
			blueSliderRespray.onValueChanged.RemoveAllListeners ();
		}

		void GetSliderValuesFromBike()
		{
			// Each slider assignment fires whatever listeners are attached at that moment.
			try
			{
				redSliderRespray.value = currentBike.Info.mainColorMat.color.r;
				redAmtText.text = ((int)(redSliderRespray.value * 100.0f)) + "%";
				greenSliderRespray.value = currentBike.Info.mainColorMat.color.g;
				greenAmtText.text = ((int)(greenSliderRespray.value * 100.0f)) + "%";
				blueSliderRespray.value = currentBike.Info.mainColorMat.color.b;
				blueAmtText.text = ((int)(blueSliderRespray.value * 100.0f)) + "%";
			}
			catch(Exception e)
			{
				// An exception, such as a bike without a material, is only logged; channels set
				// before it stay set.
				Debug.Log(e.Message);
			}
		}

		public void RandomizeColor()
		{
			StartCoroutine (StartRandomizationOfColor ());
		}

		IEnumerator StartRandomizationOfColor()
		{
			randomizationStart = true;
			yield return new WaitForSeconds (0.5f);
			randomizationStart = false;
		}

		public void SetColor(string col)
		{
			Color test;
			// For example "#FF8000" gives r 1, g about 0.5, b 0; each slider assignment fires the
			// listeners, so material and labels follow.
			ColorUtility.TryParseHtmlString(col, out test);
			redSliderRespray.value = test.r;
			greenSliderRespray.value = test.g;
			blueSliderRespray.value = test.b;
		}

		void FillConfigDetailsForCurrentBike()
		{
			// Bars assume a top level of 3, matching the upgrade cap: level 2 fills 2/3, about
			// 0.67.
			engineLevel.fillAmount = theGMB.currentBikeConfig.currentEngineLevel / 3.0f;
			brakesLevel.fillAmount = theGMB.currentBikeConfig.currentBrakesLevel / 3.0f;
			handlingLevel.fillAmount = theGMB.currentBikeConfig.currentHandlingLevel / 3.0f;
			engineUGCostText.text = "$" + theGMB.currentBikeConfig.engineUpgradeCost.ToString();
			brakesUGCostText.text = "$" + theGMB.currentBikeConfig.brakesUpgradeCost.ToString();
			handlingUGCostText.text = "$" + theGMB.currentBikeConfig.handlingUpgradeCost.ToString();
		}

		public void UpgradeEngine()
		{
			// Checks run cap, then lock, then funds, so a maxed or locked bike gets its own
			// dialogue even when money is short. A balance equal to the cost is enough and leaves
			// 0.
			int amtToUG = theGMB.currentBikeConfig.engineUpgradeCost;
			int cM = PlayerPrefs.GetInt ("PL_Money");
			if (theGMB.currentBikeConfig.currentEngineLevel < 3) 
			{
				if (theGMB.currentBikeLocked == false) 
				{
					if (cM >= amtToUG) {
						// Raised before the refresh so the bars and cost texts show the updated
						// config.
						theGMB.IncreaseEngineLevelByOne();
						cM -= amtToUG;
						PlayerPrefs.SetInt ("PL_Money", cM);
						FillConfigDetailsForCurrentBike ();

					} else {

						Dialogue_Creator._dialogueInstance.options = 0;

						Dialogue_Creator._dialogueInstance.CreateDialogue ("Can't Buy", "Sorry, you don't have enough money to make the purchase!", "BuyCoins", "OK");
					}
				} else 
				{
					Dialogue_Creator._dialogueInstance.CreateDialogue ("Purchase First!", "Please Purchase the bike first, in order to purchase upgrades! ","OK","OK",true);
				}
			} else 
			{
				Dialogue_Creator._dialogueInstance.CreateDialogue ("Limit Reached!", "Sorry , Engine have already been upgraded to its max limit.","OK","OK",true);
			}
		}

		public void UpgradeBrakes()
		{
			// Same cap, lock and funds sequence as UpgradeEngine, for brakes.
			int amtToUG = theGMB.currentBikeConfig.brakesUpgradeCost;
			int cM = PlayerPrefs.GetInt ("PL_Money");
			if (theGMB.currentBikeConfig.currentBrakesLevel < 3) {

				if (theGMB.currentBikeLocked == false) 
				{
					if (cM >= amtToUG) {
						theGMB.IncreaseBrakesLevelByOne ();
						cM -= amtToUG;
						PlayerPrefs.SetInt ("PL_Money", cM);
						FillConfigDetailsForCurrentBike ();
					} else 
					{
						Dialogue_Creator._dialogueInstance.options = 0;

						Dialogue_Creator._dialogueInstance.CreateDialogue ("Can't Buy", "Sorry, you don't have enough money to make the purchase!", "BuyCoins", "OK");
					}
				}
				else 
				{
					Dialogue_Creator._dialogueInstance.CreateDialogue ("Purchase First!", "Please Purchase the bike first, in order to purchase upgrades! ","OK","OK",true);
				}
			}else 
			{
				Dialogue_Creator._dialogueInstance.CreateDialogue ("Limit Reached!", "Sorry , Brakes have already been upgraded to its max limit.","OK","OK",true);
			}
		}

		public void UpgradeHandling()
		{
			// Same sequence again, for handling.
			int amtToUG = theGMB.currentBikeConfig.handlingUpgradeCost;
			int cM = PlayerPrefs.GetInt ("PL_Money");
			if (theGMB.currentBikeConfig.currentHandlingLevel < 3) {

				if (theGMB.currentBikeLocked == false) 
				{
					if (cM >= amtToUG) {
						theGMB.IncreaseHandlingLevelByOne ();
						cM -= amtToUG;
						PlayerPrefs.SetInt ("PL_Money", cM);
						FillConfigDetailsForCurrentBike ();
					} else 
					{
						Dialogue_Creator._dialogueInstance.options = 0;

						Dialogue_Creator._dialogueInstance.CreateDialogue ("Can't Buy", "Sorry, you don't have enough money to make the purchase!", "BuyCoins", "OK");
					}
				}else 
				{
					Dialogue_Creator._dialogueInstance.CreateDialogue ("Purchase First!", "Please Purchase the bike first, in order to purchase upgrades! ","OK","OK",true);
				}
			} else 
			{
				Dialogue_Creator._dialogueInstance.CreateDialogue ("Limit Reached!", "Sorry , Handling has already been upgraded to its max limit.","OK","OK",true);
			}
		}

		public void PurhaseBike()
		{
			// Only checks funds; the deduction happens in ConfirmPurhaseBike.
			int amtToPurchase = theGMB.currentBikePurchaseCost;
			int cM = PlayerPrefs.GetInt ("PL_Money");

			if (cM >= amtToPurchase) 
			{
				ConfirmPurhaseBike ();
			} else 
			{
				Dialogue_Creator._dialogueInstance.options = 0;
				Dialogue_Creator._dialogueInstance.CreateMoneyDialogue("Can't Buy", "Sorry, you don't have enough money to make the purchase!");
			}

		}

		/// <summary>
		/// Subtracts the price without checking the balance, relying on PurhaseBike having done so,
		/// then hides the purchase button at once instead of waiting for Update.
		/// </summary>
		public void ConfirmPurhaseBike()
		{
			int amtToPurchase = theGMB.currentBikePurchaseCost;
			int cM = PlayerPrefs.GetInt ("PL_Money");

			cM -= amtToPurchase;
			PlayerPrefs.SetInt ("PL_Money", cM);
			theGMB.PurchaseCurrentBike ();
			bikePurchaseBTN.SetActive (false);

		}

	}
}
