/*
 * Drives the garage through Garage_Manager_Button on a scene loaded with a given starting balance.
 * NextBike and PrevBike cycle four bikes in the order Enduro, Scooter, KTM, R1 and wrap at both
 * ends. Each bike keeps its upgrades as a three-digit PlayerPrefs string in handling, brakes,
 * engine order. For example, engine 1, brakes 2 and handling 1 is stored as "121". An upgrade
 * costs the bike's base price times the next level: 500 for the Enduro, 700 for the Scooter, and
 * 1000 for the KTM and R1. Level 3 is the top, and level bars fill as level/3.
 */
using Garage_Manager;
using UnityEngine;
using Xunit;

public class GarageTests : SceneTest
{
	[Fact]
	public void BrowsingWrapsOverTheFourBikesAndShowsTheirState() {
		// The Enduro is owned from the start, so it shows neither the customize button nor a
		// price.
		Garage_Manager_Button garage = Garage();
		Assert.False(garage.customizeButton.gameObject.activeSelf);
		Assert.False(garage.bikePurchaseBTN.activeSelf);

		garage.NextBike();
		Scenes.Frames(1);
		Assert.Equal("Scooter", Bikes.BikeNameText.text);
		Assert.True(Named("Scooter").activeSelf && !Named("Enduro").activeSelf);
		Assert.True(garage.customizeButton.gameObject.activeSelf);
		Assert.True(garage.bikePurchaseBTN.activeSelf);
		Assert.Equal("20000", garage.bikePurchaseText.text);
		Assert.Equal("$700", garage.engineUGCostText.text);

		// Three steps forward from the Scooter wrap round to the Enduro, and one step back lands
		// on the R1.
		garage.NextBike();
		garage.NextBike();
		garage.NextBike();
		Assert.Equal("Enduro", Bikes.BikeNameText.text);
		garage.PrevBike();
		Scenes.Frames(1);
		Assert.Equal("R1", Bikes.BikeNameText.text);
		Assert.Equal("90000", garage.bikePurchaseText.text);
		Assert.Equal("$1000", garage.handlingUGCostText.text);
	}

	[Fact]
	public void TheTurntableSpinsAndADragSwingsTheBikeTheOtherWay() {
		Garage();
		Transform bike = Named("Enduro").transform;
		// The turntable adds 10 degrees over 60 frames, taking the bike from 90 to 100.
		bike.localEulerAngles = new Vector3(0, 90, 0);
		Scenes.Frames(60);
		Assert.Equal(100, bike.localEulerAngles.y, 0);

		// A 300-pixel drag to the right, held for 30 frames. After release the bike keeps swinging
		// by 30 to 60 degrees over the next 30 frames.
		Input.mousePosition = new Vector3(100, 0, 0);
		Input.SetMouseButton(true);
		Scenes.Frames(1);
		Input.mousePosition = new Vector3(400, 0, 0);
		Scenes.Frames(29);
		Input.SetMouseButton(false);
		Scenes.Frames(1);
		float released = bike.localEulerAngles.y;
		Scenes.Frames(30);
		float swung = Mathf.DeltaAngle(released, bike.localEulerAngles.y);
		Assert.InRange(swung, 30, 60);

		// After the swing settles, the bike turns 5 degrees per 30 frames in the opposite
		// direction to the spin before the drag.
		float before = bike.localEulerAngles.y;
		Scenes.Frames(30);
		Assert.Equal(-5, Mathf.DeltaAngle(before, bike.localEulerAngles.y), 1);
	}

	[Fact]
	public void ResprayRecoloursTheShownBikeOnly() {
		Garage_Manager_Button garage = Garage();
		garage.NextBike();
		Material scooter = Named("Scooter").GetComponent<Garage_Manager_BikeStats>().Info.mainColorMat;
		Material ktm = Named("KTM").GetComponent<Garage_Manager_BikeStats>().Info.mainColorMat;
		Color ktmColor = ktm.color;

		// 0.996 reads "99%", so the percentage is cut off rather than rounded.
		garage.redSliderRespray.value = 0.996f;
		Assert.Equal(0.996f, scooter.color.r);
		Assert.Equal("99%", garage.redAmtText.text);

		// #FF8000 gives green 128/255, which the label shows as 50%.
		garage.SetColor("#FF8000");
		Assert.Equal(new Color(1, 128 / 255f, 0), scooter.color);
		Assert.Equal(new[] { "100%", "50%", "0%" }, new[] { garage.redAmtText.text, garage.greenAmtText.text, garage.blueAmtText.text });

		// Colours are kept per bike. Moving to the KTM loads its colour into the sliders and
		// leaves the scooter's colour unchanged.
		garage.NextBike();
		Assert.Equal(ktmColor, ktm.color);
		Assert.Equal(new Color(1, 128 / 255f, 0), scooter.color);
		Assert.Equal(ktmColor.r, garage.redSliderRespray.value);

		// Randomize turns its button off while it runs and turns it on again within about 30
		// frames. The new colour matches the sliders.
		garage.RandomizeColor();
		Scenes.Frames(2);
		Assert.False(garage.randomizeBTN.interactable);
		Assert.NotEqual(ktmColor, ktm.color);
		Assert.Equal(new Color(garage.redSliderRespray.value, garage.greenSliderRespray.value, garage.blueSliderRespray.value), ktm.color);
		Scenes.Frames(30);
		Assert.True(garage.randomizeBTN.interactable);
	}

	[Fact]
	public void UpgradesTakeTheCostRaiseTheLevelAndStoreTheDigits() {
		Garage_Manager_Button garage = Garage(10000);
		garage.UpgradeEngine();
		garage.UpgradeBrakes();
		garage.UpgradeBrakes();
		garage.UpgradeHandling();
		Assert.Equal("121", PlayerPrefs.GetString("EN_Con"));
		// Engine 500, brakes 500 then 1000, handling 500, leaving 7500. The next costs shown are
		// the Enduro base times the next level: engine 2 gives 1000, brakes 3 gives 1500.
		Assert.Equal(10000 - 500 - 500 - 1000 - 500, PlayerPrefs.GetInt("PL_Money"));
		Assert.Equal("$1000", garage.engineUGCostText.text);
		Assert.Equal("$1500", garage.brakesUGCostText.text);
		Assert.Equal(2 / 3f, garage.brakesLevel.fillAmount);
	}

	[Fact]
	public void UpgradeRefusalsOpenTheirDialogs() {
		// Handling is the first digit, so "300" puts it at the level 3 limit. The 400 balance is
		// below the 500 engine cost.
		PlayerPrefs.SetString("EN_Con", "300");
		Garage_Manager_Button garage = Garage(400);
		Menu_Button_Manager menu = Menu_Button_Manager.instance;

		garage.UpgradeHandling();
		Assert.Equal("Limit Reached!", Dialog.dialogueHeadingText.text);
		Assert.False(Dialog.yesBTN.gameObject.activeSelf);
		Dialog.HideDialogue();

		garage.UpgradeEngine();
		Assert.Equal("Can't Buy", Dialog.dialogueHeadingText.text);
		Assert.Equal("BuyCoins", Dialog.yesBTNText.text);
		Assert.True(Dialog.yesBTN.gameObject.activeSelf);
		Dialog.Dialogue_Yes();
		Assert.True(menu.IAP_UI.activeSelf);
		Assert.False(Dialog.dialogueWindow.activeSelf);

		// The Scooter is locked, so the upgrade is refused with no money taken and its digits left
		// at "000".
		garage.NextBike();
		PlayerPrefs.SetInt("PL_Money", 100000);
		garage.UpgradeBrakes();
		Assert.Equal("Purchase First!", Dialog.dialogueHeadingText.text);
		Assert.Equal("000", PlayerPrefs.GetString("SC_Con"));
		Assert.Equal(100000, PlayerPrefs.GetInt("PL_Money"));
	}

	[Fact]
	public void TheUpgradeCostIsTheBikesBaseTimesTheNextLevel() {
		// Scooter "012" means engine 2, brakes 1 and handling 0. At base 700 the next costs are
		// 2100, 1400 and 700. R1 "201" at base 1000 gives 2000, 1000 and 3000.
		PlayerPrefs.SetString("SC_Con", "012");
		PlayerPrefs.SetInt("UL_SC", 1);
		PlayerPrefs.SetString("R1_Con", "201");
		Garage_Manager_Button garage = Garage();
		garage.NextBike();
		Assert.Equal(new[] { "$2100", "$1400", "$700" }, new[] { garage.engineUGCostText.text, garage.brakesUGCostText.text, garage.handlingUGCostText.text });
		Assert.False(Bikes.currentBikeLocked);
		garage.NextBike();
		Assert.Equal("$1000", garage.engineUGCostText.text);
		garage.NextBike();
		Assert.Equal(new[] { "$2000", "$1000", "$3000" }, new[] { garage.engineUGCostText.text, garage.brakesUGCostText.text, garage.handlingUGCostText.text });
		Assert.Equal(2 / 3f, garage.handlingLevel.fillAmount);
	}

	[Theory]
	[InlineData(1, "UL_SC", 20000)]
	[InlineData(2, "UL_KTM", 50000)]
	[InlineData(3, "UL_R1", 90000)]
	public void BuyingABikeUnlocksItAndTakesThePrice(int bike, string key, int price) {
		Garage_Manager_Button garage = Garage(100000);
		for (int i = 0; i < bike; i++) {
			garage.NextBike();
		}
		garage.PurhaseBike();
		Scenes.Frames(1);
		Assert.Equal(1, PlayerPrefs.GetInt(key));
		Assert.Equal(100000 - price, PlayerPrefs.GetInt("PL_Money"));
		Assert.False(garage.bikePurchaseBTN.activeSelf);
		garage.UpgradeEngine();
		// The first slot is empty because bike 0, the Enduro, is never bought. After purchase, one
		// engine upgrade must be accepted and stored as "001".
		Assert.Equal("001", PlayerPrefs.GetString(new[] { "", "SC_Con", "KT_Con", "R1_Con" }[bike]));
	}

	[Fact]
	public void BuyingABikeWithoutTheMoneyOpensTheMoneyDialog() {
		// One coin short of the Scooter's 20000 price.
		Garage_Manager_Button garage = Garage(19999);
		garage.NextBike();
		garage.PurhaseBike();
		Assert.Equal(0, PlayerPrefs.GetInt("UL_SC"));
		Assert.Equal("BUY COINS", Dialog.yesBTNText.text);
		Assert.False(Dialog.noBTN.gameObject.activeSelf);
		Assert.Equal(1.5f, Dialog.yesBTN.transform.localScale.x);
	}

	[Fact]
	public void F11ClearsTheShownBikesUpgrades() {
		// F11 sets the shown bike's digits back to "000". The next engine upgrade then costs the
		// level-1 price of 500.
		PlayerPrefs.SetString("EN_Con", "122");
		Garage_Manager_Button garage = Garage(10000);
		Input.PressKey(KeyCode.F11);
		Scenes.Frames(1);
		Assert.Equal("000", PlayerPrefs.GetString("EN_Con"));
		garage.UpgradeEngine();
		Assert.Equal("001", PlayerPrefs.GetString("EN_Con"));
		Assert.Equal(9500, PlayerPrefs.GetInt("PL_Money"));
	}

	[Fact]
	public void TheRiderShopWrapsDressesAndSellsThem() {
		Menu_Button_Manager menu = Garage(6000).GetComponent<Menu_Button_Manager>();
		Animator rider = Named("Rider").GetComponent<Animator>();
		menu.ShowRiderSelection(true);
		rider.Play("Wave");
		// Stepping back from skin 0 wraps to 4, so there are five skins.
		menu.PrevRiderSkin();
		Assert.Equal(4, menu.dressIndex);
		menu.NextRiderSkin();
		menu.NextRiderSkin();
		Assert.Same(menu.riderDresses[1], menu.RiderMat.mainTexture);
		// Changing skin cuts the rider's wave back to Idle.
		Assert.Equal("Idle", rider.state);
		Scenes.Frames(1);
		Assert.True(menu.buyBTN.activeSelf);
		Assert.Equal("5000", menu.riderCostText.text);

		// Skin 1 costs 5000, taking 6000 down to 1000. The buy button hides once the skin is
		// owned.
		menu.BuyRider();
		Scenes.Frames(1);
		Assert.Equal(1, PlayerPrefs.GetInt("RI_1"));
		Assert.Equal(1000, PlayerPrefs.GetInt("PL_Money"));
		Assert.False(menu.buyBTN.activeSelf);

		// Skin 2 is unaffordable with 1000 left, so the money dialog opens and the skin stays for
		// sale. Skin 0 shows no buy button.
		menu.NextRiderSkin();
		menu.BuyRider();
		Scenes.Frames(1);
		Assert.Equal(0, PlayerPrefs.GetInt("RI_2"));
		Assert.Equal("BUY COINS", Dialog.yesBTNText.text);
		Assert.True(menu.buyBTN.activeSelf);
		menu.PrevRiderSkin();
		menu.PrevRiderSkin();
		Scenes.Frames(1);
		Assert.False(menu.buyBTN.activeSelf);
	}
}
