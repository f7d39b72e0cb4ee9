using System;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif
using UnityEngine.UI;
using DG.Tweening;

public class TechItemUI : MonoBehaviour {
	public string itemCode;
	public Text textName;
	public Text textInfo;
	public Text textPetrol;
	public Text textGold;
	public Text textSpeedup;
	public Image imageIcon;
	public GameObject buildObj;
	public GameObject buildingObj;
	public GameObject buildButtonObj;
	public Text textTime;
	public Text textLevelRequired;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnEnable(){
		
	}

	void OnDisable(){
		CancelInvoke ("RefreshBuildingUI");
	}

	public void Init(string techCode){
		itemCode = techCode;

		textName.text = LocalizationManager.GetTermTranslation (itemCode);
		imageIcon.sprite = GameController.Asset.GetTechByCode (itemCode);

		TechSaveData tech = GameController.Tech.GetTechSaveData (techCode);
		if (tech.IsBuilding() == true) {
			UpdateBuildingUI ();
		} else {
			UpdateBuildUI ();
		}
	}

	void UpdateBuildUI(){
		buildObj.SetActive (true);
		buildingObj.SetActive (false);

		// Init Data display
		TechData techData = GameController.Tech.GetTechData(itemCode);
		TechSaveData saveData = GameController.Tech.GetTechSaveData(itemCode);
		textInfo.text = LocalizationManager.GetTermTranslation ("LEVEL") + " " + (saveData.techLevel + 1);

		// Already Max Level
		if (saveData.techLevel >= Constant.MAX_TECH_LEVEL) {
			textGold.transform.parent.gameObject.SetActive (false);
			textPetrol.transform.parent.gameObject.SetActive (false);
			buildButtonObj.SetActive (false);

			textLevelRequired.text = "MAX";
			textLevelRequired.enabled = true;
			return;
		}

		// Price
		if(techData.buyPrice[saveData.techLevel].Gold > 0){
			textGold.text = techData.buyPrice[saveData.techLevel].Gold.ToString();
			textGold.transform.parent.gameObject.SetActive (true);
			if (PlayData.IsGoldEnough (techData.buyPrice [saveData.techLevel].Gold) == true) {
				textGold.color = Color.white;
			} else {
				textGold.color = Color.red;
			}
		}else{
			textGold.transform.parent.gameObject.SetActive (false);
		}

		if(techData.buyPrice[saveData.techLevel].Petrol > 0){
			textPetrol.text = techData.buyPrice[saveData.techLevel].Petrol.ToString();
			textPetrol.transform.parent.gameObject.SetActive (true);
			if (PlayData.IsPetrolEnough (techData.buyPrice [saveData.techLevel].Petrol) == true) {
				textPetrol.color = Color.white;
			} else {
				textPetrol.color = Color.red;
			}
		}else{
			textPetrol.transform.parent.gameObject.SetActive (false);
		}

		if (GameController.Building.GetBuildSaveData (Constant.BUILDING_TECH).buildingLevel >= (saveData.techLevel + 1)) {
			textLevelRequired.enabled = false;		
			buildButtonObj.SetActive (true);
		} else {
			textLevelRequired.enabled = true;
			textLevelRequired.text = string.Format (LocalizationManager.GetTermTranslation ("UNLOCK_BUILD"), LocalizationManager.GetTermTranslation (Constant.BUILDING_TECH), (saveData.techLevel + 1));
			buildButtonObj.SetActive (false);
		}
	}

	void UpdateBuildingUI(){
		buildObj.SetActive (false);
		buildingObj.SetActive (true);

		TechSaveData saveData = GameController.Tech.GetTechSaveData(itemCode);
		textTime.text = TimeSpan.FromSeconds (saveData.GetTimeLeftSeconds ()).ToString ();
		textInfo.text = LocalizationManager.GetTermTranslation ("LEVEL") + (saveData.techLevel + 1);
		textSpeedup.text = saveData.GetSpeedUpCost ().ToString ();

		textPetrol.transform.parent.gameObject.SetActive(false);
		textGold.transform.parent.gameObject.SetActive(false);

		InvokeRepeating ("RefreshBuildingUI", 0f, 1f);
	}

	public void OnTapBuild(){
		OutGameUIManager.Instance.PlayClickSound ();

		if (GameController.Building.IsUpgrading(Constant.BUILDING_TECH) == true)
		{
			OutGameUIManager.Instance.PushNotification(string.Format( LocalizationManager.GetTermTranslation ("IS_BUILDING"), Utils.GetColorString(LocalizationManager.GetTermTranslation(Constant.BUILDING_TECH),"yellow")) );
			return ;
		}

		if (GameController.Tech.CanUpgrade() == false)
		{
			OutGameUIManager.Instance.PushNotification(string.Format(LocalizationManager.GetTermTranslation("IS_TECHING"), Utils.GetColorString(LocalizationManager.GetTermTranslation(GameController.Tech.GetUpgradingTech().techCode),"yellow")));
			return ;
		}

		int techLevel = GameController.Tech.GetTechSaveData (itemCode).techLevel;
		TechData techData = GameController.Tech.GetTechData (itemCode);

		// Check Enough
		if (PlayData.IsPriceEnough (techData.buyPrice [techLevel]) == true) {
			// Pay
			PlayData.AddPetrol(-techData.buyPrice[techLevel].Petrol);
			PlayData.AddGold(-techData.buyPrice[techLevel].Gold);
			// Build
			GameController.Tech.UpgradeTech(itemCode);
			OutGameUIManager.Instance.techUI.OnTapUpgradeTechTab();

			// Play SFX
			SoundManager.Instance.playSound (Resources.Load ("Sound/1_Build/Training") as AudioClip);
			SoundManager.Instance.playSound (Resources.Load ("Sound/Game/RadarOn") as AudioClip);

			//Analytics
			var eventName = "TIME_TECH_UIBUTTON_BUILDING";
			Dictionary<string,object> parameters = new Dictionary<string,object>();
			parameters.Add("techcode", techData.techCode);
			parameters.Add("techlevel",techLevel);
			parameters.Add("lv",PlayData.Level);
			parameters.Add("petrol",PlayData.Petrol);
			parameters.Add("gold",PlayData.Gold);
			parameters.Add("gems",PlayData.Gems);
			parameters.Add("gemsused",PlayData.GemsUsed);
			UnityEngine.Analytics.Analytics.CustomEvent (eventName,parameters);
		} else {
			// Notification
			// Gold Enough
			if (false == PlayData.IsGoldEnough (techData.buyPrice [techLevel].Gold)) {
				OutGameUIManager.Instance.PushNotification (string.Format (LocalizationManager.GetTermTranslation ("NOT_ENOUGH"), LocalizationManager.GetTermTranslation ("GOLD")));
			} 
			// Petrol Enough
			else if (false == PlayData.IsPetrolEnough (techData.buyPrice [techLevel].Petrol)) {
				OutGameUIManager.Instance.PushNotification (string.Format (LocalizationManager.GetTermTranslation ("NOT_ENOUGH"), LocalizationManager.GetTermTranslation ("PETROL")));
			} 
			// Gems Enough
			else if (false == PlayData.IsGemsEnough (techData.buyPrice [techLevel].Gems)) {
				OutGameUIManager.Instance.PushNotification (string.Format (LocalizationManager.GetTermTranslation ("NOT_ENOUGH"), LocalizationManager.GetTermTranslation ("GEMS")));
			}
		}
	}

	public void OnTapSpeedUp(){
		TechSaveData tech = GameController.Tech.GetTechSaveData (itemCode);
		int cost = tech.GetSpeedUpCost ();
		if (PlayData.IsGemsEnough (cost)) {
			if (tech.IsBuilding () == true) {
				//Analytics
				var eventName = "GEMS_SPEEDUP_TECH_ITEM";
				Dictionary<string,object> parameters = new Dictionary<string,object>();
				parameters.Add("techcode", tech.techCode);
				parameters.Add("techlevel",tech.techLevel);
				parameters.Add("speedtime",tech.GetTimeLeftSeconds());
				parameters.Add("cost",cost);
				parameters.Add("lv",PlayData.Level);
				parameters.Add("petrol",PlayData.Petrol);
				parameters.Add("gold",PlayData.Gold);
				parameters.Add("gems",PlayData.Gems);
				parameters.Add("gemsused",PlayData.GemsUsed);
				UnityEngine.Analytics.Analytics.CustomEvent (eventName,parameters);

				PlayData.AddGems (-cost);
				tech.DoSpeedUp ();
				OutGameUIManager.Instance.techUI.OnTapUpgradeTechTab ();
				OutGameUIManager.Instance.PushNotification (Utils.GetColorString(LocalizationManager.GetTermTranslation (itemCode),"yellow") + LocalizationManager.GetTermTranslation ("BUILDING_COMPLETE"));
				SoundManager.Instance.playSound (Resources.Load ("Sound/1_Build/Complete") as AudioClip);
			}
		} else {
			OutGameUIManager.Instance.PushNotification (string.Format (LocalizationManager.GetTermTranslation ("NOT_ENOUGH"), LocalizationManager.GetTermTranslation ("GEMS")));
		}
	}

	public void OnTapStop(){
		TechSaveData tech = GameController.Tech.GetTechSaveData (itemCode);
		tech.CancelUpgrade ();
		OutGameUIManager.Instance.techUI.OnTapUpgradeTechTab ();
	}

	void RefreshBuildingUI(){
		TechSaveData tech = GameController.Tech.GetTechSaveData(itemCode);
		int timeLeft = tech.GetTimeLeftSeconds ();
		if (timeLeft > 0) {
			textTime.text = TimeSpan.FromSeconds (timeLeft).ToString ();
		} else {
			tech.RefreshTech ();
			UpdateBuildUI ();
		}
	}
}
