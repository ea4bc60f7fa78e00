/*
 * Runs the garage bike selector: one bike from allBikes is shown at a time, a mouse swipe spins
 * it, and the selected bike's unlock state and upgrade levels are read from and written to
 * PlayerPrefs. Each bike's levels live in a three-digit string under a per-bike key, with handling
 * at index 0, brakes at 1 and engine at 2. GetCurrentBikeStats parses that string into
 * currentBikeConfig and prices the next upgrades, and every method that changes the string calls
 * it again afterwards. Only bike indices 0 to 3 have keys and costs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garage_Manager {
	public class Garage_Manager_Bikes : MonoBehaviour {

		public GameObject[] allBikes;
		public Text BikeNameText;
		public string[] BikeNameString;
		public Transform currentBike;
		public int currentBikeIndex;

		/// <summary>
		/// Turns swipe speed in pixels per second into both the easing rate and the turn angle;
		/// swipeSpeedCap clamps the speed first.
		/// </summary>
		public float swipeSpeedCompressor = 0.01F;
		public float swipeSpeedCap = 10000F;

		private Vector2 startPos;
		private Vector2 endPos;
		private float startTime;
		private bool incStartTime;
		/// <summary>
		/// True while the bike eases toward targetY after a swipe; the idle spin stays paused until
		/// the bike is within 10 degrees of the target.
		/// </summary>
		public bool smoothLerp;
		private float targetSwipeSpeed;
		private float targetY;
		/// <summary>
		/// Gates both mouse handling and the idle spin; while it is false, an eased turn already
		/// under way still finishes.
		/// </summary>
		public bool startRot;
		private ILDS theILDS;

		/// <summary>
		/// The Increase methods stop each level at 3; each cost is the price of that part's next
		/// level.
		/// </summary>
		[System.Serializable]
		public struct bikesConfig {
			public int currentEngineLevel;
			public int currentBrakesLevel;
			public int currentHandlingLevel;
			public int engineUpgradeCost;
			public int brakesUpgradeCost;
			public int handlingUpgradeCost;
		};

		public bikesConfig currentBikeConfig;
		public int currentBikePurchaseCost;
		public bool currentBikeLocked;

		//Rotation code
		private bool doRotate = true;
		public float normalRotSpeed = 10F;
		private float lastRotDir = 1;

		//Bike To Upgrade Cost
		public int baseUpgradeCost_Edruono = 500;
		public int baseUpgradeCost_Scooter = 700;
		public int baseUpgradeCost_KTM = 1000;
		public int baseUpgradeCost_R1 = 1000;
		
		void Start () {
			// PlayerPrefs returns 0 for a missing key, so a new player starts on the first bike.
			currentBikeIndex = PlayerPrefs.GetInt("BI_Las");

			//Config Start
			foreach(GameObject thisBike in allBikes) {
				thisBike.SetActive(false);
			}
			allBikes[currentBikeIndex].SetActive (true);
			currentBike = allBikes[currentBikeIndex].transform;

			//Get Upgrade config of the Current Bike
			GetCurrentBikeStats ();

			BikeNameText.text = BikeNameString[currentBikeIndex];
		}

		void OnEnable () {
			currentBike = allBikes[currentBikeIndex].transform;
		}
		
		void Update () {
			if(startRot)
			{
				MouseRotation();
			}

			// startTime measures how long the button has been held; it grows only while dragging
			// and drops to zero otherwise.
			if(incStartTime) {
				startTime += Time.deltaTime;
			}
			else {
				if(!incStartTime) {
					startTime = 0F;
				}
			}

			if (smoothLerp) {
				currentBike.localEulerAngles = new Vector3 (0, Mathf.LerpAngle (currentBike.localEulerAngles.y, targetY, targetSwipeSpeed * Time.deltaTime), 0);
			}

			// Once the bike is within 10 degrees of the swipe target, easing stops and the idle
			// spin resumes, e.g. at 355 degrees with a target of 3 the gap is 8.
			if (Mathf.Abs(Mathf.DeltaAngle(currentBike.localEulerAngles.y, targetY)) <= 10) {
				doRotate = true;
				smoothLerp = false;
			}
			
			if(doRotate && startRot) {
				// The automatic spin turns the bike at normalRotSpeed degrees per second in the
				// direction of the last swipe.
				currentBike.localEulerAngles += new Vector3(0, normalRotSpeed * Time.deltaTime * lastRotDir, 0);
			}

			//Clear purchases for current bike
			if(Input.GetKeyDown(KeyCode.F11)) {
				ClearPurchasesForCurrentBike();
			}
		}

		void MouseRotation() {
			//Click
			if(Input.GetMouseButtonDown(0)) {
				endPos = new Vector2(0, 0);
				startPos = Input.mousePosition;
				startTime = 0F;
				smoothLerp = false;
				doRotate = false;
			}
		
			//Drag
			if(Input.GetMouseButton(0)) {
				endPos = Input.mousePosition;
				incStartTime = true;
			}

			//Let go
			if(Input.GetMouseButtonUp(0)) {
				endPos = Input.mousePosition;
				incStartTime = false;
				float calcPixels = (endPos.x - startPos.x);
				// Horizontal swipe speed over the hold time, e.g. 200 pixels over 0.5 s gives 400.
				float calcSpeed = (calcPixels / startTime);

				// Clamped to plus or minus swipeSpeedCap, keeping its sign.
				if(calcSpeed > swipeSpeedCap || calcSpeed < -swipeSpeedCap) {
					if (calcSpeed < 0) {
						calcSpeed = -swipeSpeedCap;
					}
					else {
						calcSpeed = swipeSpeedCap;
					}
				}

				// A move under 10 pixels counts as a tap: no eased turn, just the idle spin
				// resumed.
				if(Mathf.Abs(calcPixels) >= 10) {

					// The idle spin then continues with the opposite sign to the drag.
					lastRotDir = Mathf.Sign(-calcSpeed);
				
					// In either direction, a calcSpeed of 400 with a compressor of 0.01 gives
					// targetSwipeSpeed 4 and a targetY 200 degrees below the current Y, which
					// LerpAngle reaches by the shorter way round.
					if(calcPixels < 0) {
						targetSwipeSpeed = Mathf.Abs((calcSpeed * swipeSpeedCompressor));
						targetY = currentBike.localEulerAngles.y + (-calcSpeed * swipeSpeedCompressor) * 50;
						smoothLerp = true;
					}
					else {
						targetSwipeSpeed = Mathf.Abs((calcSpeed * swipeSpeedCompressor));
						targetY = currentBike.localEulerAngles.y + (-calcSpeed * swipeSpeedCompressor) * 50;
						smoothLerp = true;
					}
				}
				else {
					doRotate = true;
				}
			}
		}

		/// <summary>
		/// Wraps around: with four bikes, index 3 goes to 0, and PrevBike takes 0 to 3. Stats are
		/// refreshed before the visible bike and name are switched.
		/// </summary>
		public void NextBike() {
			if(currentBikeIndex != allBikes.Length - 1) {
				currentBikeIndex++;
			}
			else {
				currentBikeIndex = 0;
			}

			currentBike = allBikes[currentBikeIndex].transform;
			
			//Get Upgrade config of the Current Bike
			GetCurrentBikeStats ();

			foreach(GameObject thisBike in allBikes) {
				thisBike.SetActive(false);
			}
			allBikes[currentBikeIndex].SetActive (true);
			BikeNameText.text = BikeNameString[currentBikeIndex];
		}

		public void PrevBike() {
			if(currentBikeIndex != 0) {
				currentBikeIndex--;
			}
			else {
				currentBikeIndex = allBikes.Length - 1;
			}

			currentBike = allBikes[currentBikeIndex].transform;
			
			//Get Upgrade config of the Current Bike
			GetCurrentBikeStats ();

			foreach(GameObject thisBike in allBikes) {
				thisBike.SetActive(false);
			}
			allBikes[currentBikeIndex].SetActive (true);
			BikeNameText.text = BikeNameString[currentBikeIndex];
		}

		/// <summary>
		/// Lock state comes from the bike's unlock key, which counts as locked while it reads 0;
		/// the purchase cost is set only when locked, and bike 0 is never locked.
		/// </summary>
		public void GetCurrentBikeStats() {
			string tempConfig = string.Empty;

			switch (currentBikeIndex) {

			case 0: //Edruono
				currentBikeLocked = false;
				Debug.Log ("Getting upgrade config for Enduro.");
				tempConfig = PlayerPrefs.GetString("EN_Con");
				break;

			case 1: //Scooty
				//Check PlayerPrefs if unlocked or not
				if(PlayerPrefs.GetInt("UL_SC") == 0) {
					currentBikeLocked = true;
					currentBikePurchaseCost = 20000;
				}
				else {
					currentBikeLocked = false;
				}

				Debug.Log ("Getting upgrade config for Scooty.");
				tempConfig = PlayerPrefs.GetString("SC_Con");
				break;

			case 2: //KTM
				if(PlayerPrefs.GetInt("UL_KTM") == 0) {
					currentBikeLocked = true;
					currentBikePurchaseCost = 50000;
				}
				else {
					currentBikeLocked = false;
				}

				Debug.Log ("Getting upgrade config for KTM.");
				tempConfig = PlayerPrefs.GetString("KT_Con");
				break;

			case 3: //R1
				if(PlayerPrefs.GetInt("UL_R1") == 0) {
					currentBikeLocked = true;
					currentBikePurchaseCost = 90000;
				}
				else {
					currentBikeLocked = false;
				}

				Debug.Log ("Getting upgrade config for R1.");
				tempConfig = PlayerPrefs.GetString("R1_Con");
				break;
			default:
				Debug.LogError("Something is wrong here !!");
				break;
			}

			// A bike with no saved config starts at "000" and that default is written back, so the
			// parse below has digits to read.
			if(string.IsNullOrEmpty(tempConfig)) {
				tempConfig = "000";

				if(currentBikeIndex == 0) {
					PlayerPrefs.SetString("EN_Con", tempConfig);
				}
				else {
					if(currentBikeIndex == 1) {
						PlayerPrefs.SetString("SC_Con", tempConfig);
					}
					else {
						if(currentBikeIndex == 2) {
							PlayerPrefs.SetString("KT_Con", tempConfig);
						}
						else {
							if(currentBikeIndex == 3) {
								PlayerPrefs.SetString("R1_Con", tempConfig);
							}
						}
					}
				}
			}

			// For example, "120" gives handling 1, brakes 2 and engine 0.
			currentBikeConfig.currentEngineLevel = int.Parse(tempConfig.Substring(2, 1));
			currentBikeConfig.currentBrakesLevel = int.Parse(tempConfig.Substring(1, 1));
			currentBikeConfig.currentHandlingLevel = int.Parse(tempConfig.Substring(0, 1));

			// Each upgrade costs the bike's base price times the next level; with "120" and the
			// default base of 500, the engine costs 500, the brakes 1500 and the handling 1000.
			if(currentBikeIndex == 0) {
				currentBikeConfig.engineUpgradeCost = (baseUpgradeCost_Edruono * (currentBikeConfig.currentEngineLevel + 1));
				currentBikeConfig.brakesUpgradeCost = (baseUpgradeCost_Edruono * (currentBikeConfig.currentBrakesLevel + 1));
				currentBikeConfig.handlingUpgradeCost = (baseUpgradeCost_Edruono * (currentBikeConfig.currentHandlingLevel + 1));
			}
			else if(currentBikeIndex == 1) {
				currentBikeConfig.engineUpgradeCost = (baseUpgradeCost_Scooter * (currentBikeConfig.currentEngineLevel + 1));
				currentBikeConfig.brakesUpgradeCost = (baseUpgradeCost_Scooter * (currentBikeConfig.currentBrakesLevel + 1));
				currentBikeConfig.handlingUpgradeCost = (baseUpgradeCost_Scooter * (currentBikeConfig.currentHandlingLevel + 1));
			}
			else if(currentBikeIndex == 2) {
				currentBikeConfig.engineUpgradeCost = (baseUpgradeCost_KTM * (currentBikeConfig.currentEngineLevel + 1));
				currentBikeConfig.brakesUpgradeCost = (baseUpgradeCost_KTM * (currentBikeConfig.currentBrakesLevel + 1));
				currentBikeConfig.handlingUpgradeCost = (baseUpgradeCost_KTM * (currentBikeConfig.currentHandlingLevel + 1));
			}
			else if(currentBikeIndex == 3) {
				currentBikeConfig.engineUpgradeCost = (baseUpgradeCost_R1 * (currentBikeConfig.currentEngineLevel + 1));
				currentBikeConfig.brakesUpgradeCost = (baseUpgradeCost_R1 * (currentBikeConfig.currentBrakesLevel + 1));
				currentBikeConfig.handlingUpgradeCost = (baseUpgradeCost_R1 * (currentBikeConfig.currentHandlingLevel + 1));
			}
		}

		public void IncreaseEngineLevelByOne() {
			// Refused past level 3 or on a locked bike. The new level is written into the saved
			// string and then read back, so the saved digit is what stays.
			if(currentBikeConfig.currentEngineLevel < 3 && !currentBikeLocked) {
				currentBikeConfig.currentEngineLevel += 1;
				Debug.Log ("Increased Engine level by 1");
			
				string tempConfig = string.Empty;
			
				if(currentBikeIndex == 0) {
					tempConfig = PlayerPrefs.GetString("EN_Con");
				}
				else {
					if(currentBikeIndex == 1) {
						tempConfig = PlayerPrefs.GetString("SC_Con");
					}
					else {
						if(currentBikeIndex == 2) {
							tempConfig = PlayerPrefs.GetString("KT_Con");
						}
						else {
							if(currentBikeIndex == 3) {
								tempConfig = PlayerPrefs.GetString("R1_Con");
							}
						}
					}
				}
			
				// Only the engine digit at index 2 is replaced, e.g. "120" becomes "121".
				tempConfig = tempConfig.Remove (2, 1);
				tempConfig = tempConfig.Insert(2, currentBikeConfig.currentEngineLevel.ToString());

				if(currentBikeIndex == 0) {
					PlayerPrefs.SetString("EN_Con", tempConfig);
				}
				else {
					if(currentBikeIndex == 1) {
						PlayerPrefs.SetString("SC_Con", tempConfig);
					}
					else {
						if(currentBikeIndex == 2) {
							PlayerPrefs.SetString("KT_Con", tempConfig);
						}
						else {
							if(currentBikeIndex == 3) {
								PlayerPrefs.SetString("R1_Con", tempConfig);
							}
						}
					}
				}
			
				GetCurrentBikeStats();
			}
		}

		public void IncreaseBrakesLevelByOne() {
			// Same flow as the engine upgrade, applied to the digit at index 1.
			if(currentBikeConfig.currentBrakesLevel < 3 && !currentBikeLocked) {
				currentBikeConfig.currentBrakesLevel += 1;
				Debug.Log ("Increased Brakes level by 1");
			
				string tempConfig = string.Empty;
			
				if(currentBikeIndex == 0) {
					tempConfig = PlayerPrefs.GetString("EN_Con");
				}
				else {
					if(currentBikeIndex == 1) {
						tempConfig = PlayerPrefs.GetString("SC_Con");
					}
					else {
						if(currentBikeIndex == 2) {
							tempConfig = PlayerPrefs.GetString("KT_Con");
						}
						else {
							if(currentBikeIndex == 3) {
								tempConfig = PlayerPrefs.GetString("R1_Con");
							}
						}
					}
				}
			
				tempConfig = tempConfig.Remove (1, 1);
				tempConfig = tempConfig.Insert(1, currentBikeConfig.currentBrakesLevel.ToString());
			
				if(currentBikeIndex == 0) {
					PlayerPrefs.SetString("EN_Con", tempConfig);
				}
				else {
					if(currentBikeIndex == 1) {
						PlayerPrefs.SetString("SC_Con", tempConfig);
					}
					else {
						if(currentBikeIndex == 2) {
							PlayerPrefs.SetString("KT_Con", tempConfig);
						}
						else {
							if(currentBikeIndex == 3) {
								PlayerPrefs.SetString("R1_Con", tempConfig);
							}
						}
					}
				}
			
				GetCurrentBikeStats();
			}
		}

		public void IncreaseHandlingLevelByOne() {
			// Same flow as the engine upgrade, applied to the digit at index 0.
			if(currentBikeConfig.currentHandlingLevel < 3 && !currentBikeLocked) {
				currentBikeConfig.currentHandlingLevel += 1;
				Debug.Log ("Increased Handling level by 1");
				
				string tempConfig = string.Empty;
				
				if(currentBikeIndex == 0) {
					tempConfig = PlayerPrefs.GetString("EN_Con");
				}
				else {
					if(currentBikeIndex == 1) {
						tempConfig = PlayerPrefs.GetString("SC_Con");
					}
					else {
						if(currentBikeIndex == 2) {
							tempConfig = PlayerPrefs.GetString("KT_Con");
						}
						else {
							if(currentBikeIndex == 3) {
								tempConfig = PlayerPrefs.GetString("R1_Con");
							}
						}
					}
				}
			
				tempConfig = tempConfig.Remove (0, 1);
				tempConfig = tempConfig.Insert(0, currentBikeConfig.currentHandlingLevel.ToString());
				
				if(currentBikeIndex == 0) {
					PlayerPrefs.SetString("EN_Con", tempConfig);
				}
				else {
					if(currentBikeIndex == 1) {
						PlayerPrefs.SetString("SC_Con", tempConfig);
					}
					else {
						if(currentBikeIndex == 2) {
							PlayerPrefs.SetString("KT_Con", tempConfig);
						}
						else {
							if(currentBikeIndex == 3) {
								PlayerPrefs.SetString("R1_Con", tempConfig);
							}
						}
					}
				}
			
				GetCurrentBikeStats();
			}
		}

		/// <summary>
		/// Writes "000" and rereads the stats, so levels and costs start again from 0.
		/// </summary>
		public void ClearPurchasesForCurrentBike() {
			string config = string.Empty;

			if(currentBikeIndex == 0) {
				config = PlayerPrefs.GetString("EN_Con");
			}
			else {
				if(currentBikeIndex == 1) {
					config = PlayerPrefs.GetString("SC_Con");
				}
				else {
					if(currentBikeIndex == 2) {
						config = PlayerPrefs.GetString("KT_Con");
					}
					else {
						if(currentBikeIndex == 3) {
							config = PlayerPrefs.GetString("R1_Con");
						}
					}
				}
			}

			config = "000";

			if(currentBikeIndex == 0) {
				PlayerPrefs.SetString("EN_Con", config);
			}
			else {
				if(currentBikeIndex == 1) {
					PlayerPrefs.SetString("SC_Con", config);
				}
				else {
					if(currentBikeIndex == 2) {
						PlayerPrefs.SetString("KT_Con", config);
					}
					else {
						if(currentBikeIndex == 3) {
							PlayerPrefs.SetString("R1_Con", config);
						}
					}
				}
			}

			GetCurrentBikeStats();
		}

		/// <summary>
		/// Clears the lock in memory and, for bikes 1 to 3, sets the unlock key to 1, which
		/// GetCurrentBikeStats then reads as unlocked; bike 0 has no key and only logs an error.
		/// </summary>
		public void PurchaseCurrentBike() {
			currentBikeLocked = false;
			
			if(currentBikeIndex == 1) {
				//Scooter
				PlayerPrefs.SetInt("UL_SC", 1);
			}
			else {
				if(currentBikeIndex == 2) {
					//KTM
					PlayerPrefs.SetInt("UL_KTM", 1);
				}
				else {
					if(currentBikeIndex == 3) {
						//R1
						PlayerPrefs.SetInt("UL_R1", 1);
					}
					else {
						Debug.LogError("Something is not right here !");
					}
				}
			}
		}
	}
}
