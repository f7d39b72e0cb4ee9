/*
 * Drives the base screen's building sprites. It labels each building with its localized name and
 * level, and places pooled progress bars over buildings under construction, army production and
 * research. When a building is tapped it opens the shared build bar with the actions for that
 * building. UpdateUI runs at Start and whenever a factory completes, while a finished building
 * refreshes only the labels. Event handlers are attached in OnEnable and removed in OnDisable,
 * where two decorative loops also start: a car alternating between two waypoint routes and a plane
 * crossing diagonally, each restarting itself from its own completion callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;
using HedgehogTeam.EasyTouch;

public class BuildingUI : MonoBehaviour {

	public Transform transCenter;
	public Transform transArmy;
	public Transform transResource1;
	public Transform transResource2;
	public Transform transResource3;
	public Transform transScience;
	public Transform transWarehouse;
	public Transform transBasecamp;
	public Transform transRank;
	public Transform transWatchTower;

	public BuildBarUI buildBarUI;
	public GameObject progressBarPref;
	/// <summary>
	/// Labels whose renderers HideText switches on or off together.
	/// </summary>
	public TextMeshPro[] texts;

	/// <summary>
	/// Raised at the end of every tap handler with the tapped building's transform.
	/// </summary>
	public static event System.Action<Transform> OnTapBuildingButton;

	/// <summary>
	/// Pooled progress-bar objects made by the last UpdateUI; ClearUI hands them back to the pool
	/// so a refresh never stacks a second set of bars.
	/// </summary>
	List<GameObject> progressList = new List<GameObject> ();
	
	void Start() {
		UpdateUI ();
	}

	void OnEnable() {
		HedgehogTeam.EasyTouch.EasyTouch.On_SimpleTap += EasyTouch_On_SimpleTap;
		OutGameUIManager.OnPanelBringIn += OutGameUIManager_OnPanelBringIn;
		ProgressBarUI.OnBuildingProgressComplete += ProgressBarUI_OnBuildingProgressComplete;
		FactoryManager.OnFactoryComplete += FactoryManager_OnFactoryComplete;
		// The integer Range excludes its maximum, so the roll is 0 to 99 and values 51 to 99 start
		// with route 1: 49 chances in 100.
		if (UnityEngine.Random.Range (0, 100) > 50) {
			StartCoroutine (NextPath (true));
		} else {
			StartCoroutine (NextPath (false));
		}
		StartCoroutine (DoMovePlane ());
	}

	void FactoryManager_OnFactoryComplete(string armyCode) {
		UpdateUI ();
	}

	/// <summary>
	/// A finished building changes a level, so only the labels are rewritten here; the bars are
	/// left as they are.
	/// </summary>
	void ProgressBarUI_OnBuildingProgressComplete (string buildingCode) {
		UpdateBuildingNameUI ();
	}

	void OnDisable() {
		HedgehogTeam.EasyTouch.EasyTouch.On_SimpleTap -= EasyTouch_On_SimpleTap;
		OutGameUIManager.OnPanelBringIn -= OutGameUIManager_OnPanelBringIn;
		ProgressBarUI.OnBuildingProgressComplete -= ProgressBarUI_OnBuildingProgressComplete;
		FactoryManager.OnFactoryComplete -= FactoryManager_OnFactoryComplete;
		// The running car and plane moves stop with their loops; OnEnable starts both loops again.
		carTrans.DOKill ();
		planeTrans.DOKill ();
	}

	/// <summary>
	/// Rebuilds every progress bar from the saved data, so call it after any change that starts or
	/// ends construction, production or research.
	/// </summary>
	public void UpdateUI() {
		ClearUI ();

		foreach (var buildingData in GameController.Data.buildingDataDict.Values) {
			if (buildingData.IsBuilding ()) {
				GameObject go = ObjectPoolManager.createPooled (progressBarPref);
				// The bar is anchored to the child object named by the building code, not to one
				// of the inspector fields.
				go.GetComponent<ProgressBarUI> ().Init (GetBuildTransByCode (buildingData.buildingCode), buildingData);
				this.progressList.Add (go);
			}
		}

		Debug.Log (GameController.Factory.GetBuildingCount () + " - " + GameController.Building.IsUpgrading (Constant.BUILDING_ARMY));
		// No production bar is added while the army building itself is upgrading, and the break
		// keeps it to the first producing entry, so at most one production bar appears.
		if (GameController.Factory.GetBuildingCount () > 0 && !GameController.Building.IsUpgrading(Constant.BUILDING_ARMY)) {
			foreach (var factoryData in GameController.Data.factoryDataDict.Values) {
				Debug.Log (factoryData.armyCode + " - " + factoryData.IsBuilding ());
				if (factoryData.IsBuilding ()) {
					GameObject go = ObjectPoolManager.createPooled (progressBarPref);
					go.GetComponent<ProgressBarUI> ().Init (transArmy, factoryData);
					this.progressList.Add (go);
					break;
				}
			}
		}

		// Same rule for research: skipped while the science building upgrades, and only the first
		// researching entry gets a bar.
		if (GameController.Tech.GetUpgradingCount () > 0 && !GameController.Building.IsUpgrading(Constant.BUILDING_TECH)) {
			foreach (var techData in GameController.Data.techSaveDataDict.Values) {
				if (techData.IsBuilding ()) {
					GameObject go = ObjectPoolManager.createPooled (progressBarPref);
					go.GetComponent<ProgressBarUI> ().Init (transScience, techData);
					this.progressList.Add (go);
					break;
				}
			}
		}

		UpdateBuildingNameUI ();
	}


	/// <summary>
	/// Each label is the translated term plus " Lv" plus the level. The three resource plots share
	/// the term "B3" but read their levels from "B3-1" to "B3-3". The watch tower shows its name
	/// only.
	/// </summary>
	void UpdateBuildingNameUI() {
		transCenter.GetComponentInChildren <TextMeshPro>().text = I2.Loc.LocalizationManager.GetTermTranslation ("B1") + " Lv" + GameController.Building.GetBuildingLevel ("B1");
		transArmy.GetComponentInChildren <TextMeshPro>().text = I2.Loc.LocalizationManager.GetTermTranslation ("B2") + " Lv" + GameController.Building.GetBuildingLevel ("B2");
		transResource1.GetComponentInChildren <TextMeshPro>().text = I2.Loc.LocalizationManager.GetTermTranslation ("B3") + " Lv" + GameController.Building.GetBuildingLevel ("B3-1");
		transResource2.GetComponentInChildren <TextMeshPro>().text = I2.Loc.LocalizationManager.GetTermTranslation ("B3") + " Lv" + GameController.Building.GetBuildingLevel ("B3-2");
		transResource3.GetComponentInChildren <TextMeshPro>().text = I2.Loc.LocalizationManager.GetTermTranslation ("B3") + " Lv" + GameController.Building.GetBuildingLevel ("B3-3");
		transScience.GetComponentInChildren <TextMeshPro>().text = I2.Loc.LocalizationManager.GetTermTranslation ("B4") + " Lv" + GameController.Building.GetBuildingLevel ("B4");
		transWarehouse.GetComponentInChildren <TextMeshPro>().text = I2.Loc.LocalizationManager.GetTermTranslation ("B5") + " Lv" + GameController.Building.GetBuildingLevel ("B5");
		transBasecamp.GetComponentInChildren <TextMeshPro>().text = I2.Loc.LocalizationManager.GetTermTranslation ("B6") + " Lv" + GameController.Building.GetBuildingLevel ("B6");
		transWatchTower.GetComponentInChildren <TextMeshPro>().text = I2.Loc.LocalizationManager.GetTermTranslation ("B7");
	}

	void ClearUI() {
		for (int i = 0; i < progressList.Count; i++) {
			 ObjectPoolManager.destroyPooled (progressList[i]);
		}
		progressList.Clear ();
	}

	/// <summary>
	/// Opens the build bar with upgrade and speed-build. The sprite tints gray over 0.3 s, then
	/// returns to white over 0.2 s after a 0.3 s delay, so the flash lasts 0.5 s in all.
	/// </summary>
	public void OnTapCenter() {
		buildBarUI.ShowUI (transCenter, new BuildBarUI.TYPE[]{ BuildBarUI.TYPE.UPGRADE, BuildBarUI.TYPE.SPEED_BUILD });

		transCenter.GetComponent <SpriteRenderer> ().DOColor (Color.gray, 0.3f);
		transCenter.GetComponent <SpriteRenderer> ().DOColor (Color.white, 0.2f).SetDelay (0.3f);


		Transform textTrans = transCenter.GetComponentInChildren<TextMeshPro> ().transform;
		// Completing any running tween first puts the label back at its rest scale, so fast
		// repeated taps don't pile punch offsets onto each other.
		textTrans.DOKill (true);
		// Punches the scale by 0.105 on every axis for 0.4 s with 2 vibrations and full
		// elasticity.
		textTrans.GetComponentInChildren<TextMeshPro> ().transform.DOPunchScale (Vector3.one * 0.105f, 0.4f, 2, 1);
		
		// The event is null when nothing has subscribed, so it is only raised when there are
		// listeners.
		if(OnTapBuildingButton != null) {
			OnTapBuildingButton(transCenter);
		}
	}

	/// <summary>
	/// Route 1 uses three points of path1Trans and route 2 uses four of path2Trans, and the car is
	/// placed on the first point of each.
	/// </summary>
	public Transform[] path1Trans;
	public Transform[] path2Trans;
	public Transform carTrans;
	public Sprite spriteCar1;
	public Sprite spriteCar2;
	/// <summary>
	/// Sets the route-1 sprite, faces the car, fades it in and places it on the start point.
	/// Because the move is speed-based, 1.2 is units per second, so a 6-unit leg takes 5 s.
	/// </summary>
	private void DoMove1Path() {
		carTrans.GetComponent <SpriteRenderer> ().sprite = spriteCar1;
		carTrans.GetComponent <SpriteRenderer> ().flipX = true;
		carTrans.GetComponent<SpriteRenderer> ().DOFade (1f, 0.5f);
		carTrans.position = path1Trans [0].position;
		carTrans.DOMove (path1Trans [1].position, 1.2f).SetSpeedBased ().OnComplete (DoMove1Path1).SetEase (Ease.Linear);
	}

	/// <summary>
	/// Turns the car around for the second leg.
	/// </summary>
	void DoMove1Path1() {
		carTrans.GetComponent <SpriteRenderer> ().flipX = false;
		carTrans.DOMove (path1Trans [2].position, 1.2f).SetSpeedBased ().OnComplete (DoMove1Complete).SetEase (Ease.Linear);
	}

	/// <summary>
	/// Fades the car out and schedules route 2, so the two routes always alternate.
	/// </summary>
	void DoMove1Complete() {
		carTrans.GetComponent<SpriteRenderer> ().DOFade (0f, 0.5f);
		StartCoroutine (NextPath (false));
	}

	
	/// <summary>
	/// Route 2 runs three legs and flips the car between them.
	/// </summary>
	private void DoMove2Path() {
		this.carTrans.GetComponent <SpriteRenderer> ().sprite = spriteCar2;
		this.carTrans.GetComponent <SpriteRenderer> ().flipX = true;
		carTrans.GetComponent<SpriteRenderer> ().DOFade (1f, 0.5f);
		carTrans.position = path2Trans [0].position;
		carTrans.DOMove (path2Trans [1].position, 1.2f).SetSpeedBased ().OnComplete (DoMove2Path1).SetEase (Ease.Linear);
	}

	void DoMove2Path1() {
		carTrans.GetComponent <SpriteRenderer> ().flipX = false;
		carTrans.DOMove (path2Trans [2].position, 1.2f).SetSpeedBased ().OnComplete (DoMove2Path2).SetEase (Ease.Linear);
	}

	void DoMove2Path2() {
		carTrans.GetComponent <SpriteRenderer> ().flipX = true;
		carTrans.DOMove (path2Trans [3].position, 1.2f).SetSpeedBased ().OnComplete (DoMove2Complete).SetEase (Ease.Linear);
	}

	/// <summary>
	/// Schedules route 1 next.
	/// </summary>
	void DoMove2Complete() {
		carTrans.GetComponent<SpriteRenderer> ().DOFade (0f, 0.5f);
		StartCoroutine (NextPath (true));
	}

	/// <summary>
	/// Waits a random 2.5 to 6 s before starting the chosen route.
	/// </summary>
	IEnumerator NextPath(bool ifPath1) {
		yield return new WaitForSeconds (UnityEngine.Random.Range (2.5f, 6f));
		if (ifPath1) {
			DoMove1Path ();
		} else {
			DoMove2Path ();
		}
	}
	public Transform planeTrans;
	/// <summary>
	/// Starts the plane at a random local x from 3 to 8 at y 6.4 and sends it 11 units left and
	/// down to y -6.4. For example, x 5 ends at (-6, -6.4). At 1.5 units per second that 16.9-unit
	/// trip takes about 11.3 s, after a 4 to 9 s delay. The sprite is visible only while the move
	/// runs. The coroutine ends after one frame, and the loop continues from the completion
	/// callback.
	/// </summary>
	IEnumerator DoMovePlane() {
		StopCoroutine ("DoMovePlane");
		float fromX = UnityEngine.Random.Range (3f, 8f);
		planeTrans.localPosition = new Vector3 (fromX, 6.4f, 0);
		planeTrans.DOLocalMove (new Vector3 (fromX-11, -6.4f, 0), 1.5f).SetSpeedBased ().SetDelay (UnityEngine.Random.Range (4f, 9f)).SetEase (Ease.Linear).OnStart(()=> {
			planeTrans.GetComponent<SpriteRenderer>().enabled = true;
		}).OnComplete (()=> {
			planeTrans.GetComponent<SpriteRenderer>().enabled = false;
			StartCoroutine(DoMovePlane());
		});
		yield return null;
	}


	/// <summary>
	/// Same as the centre tap, plus the tech action.
	/// </summary>
	public void OnTapScience() {
		buildBarUI.ShowUI (transScience, new BuildBarUI.TYPE[]{ BuildBarUI.TYPE.UPGRADE, BuildBarUI.TYPE.SPEED_BUILD, BuildBarUI.TYPE.TECH });

		transScience.GetComponent <SpriteRenderer> ().DOColor (Color.gray, 0.3f);
		transScience.GetComponent <SpriteRenderer> ().DOColor (Color.white, 0.2f).SetDelay (0.3f);


		Transform textTrans = transScience.GetComponentInChildren<TextMeshPro> ().transform;
		textTrans.DOKill (true);
		textTrans.GetComponentInChildren<TextMeshPro> ().transform.DOPunchScale (Vector3.one * 0.105f, 0.4f, 2, 1);
		
		if(OnTapBuildingButton != null) {
			OnTapBuildingButton(transScience);
		}
	}

	/// <summary>
	/// Same as the centre tap, plus the army action.
	/// </summary>
	public void OnTapArmy() {
		buildBarUI.ShowUI (transArmy, new BuildBarUI.TYPE[]{ BuildBarUI.TYPE.UPGRADE, BuildBarUI.TYPE.SPEED_BUILD, BuildBarUI.TYPE.ARMY});

		transArmy.GetComponent <SpriteRenderer> ().DOColor (Color.gray, 0.3f);
		transArmy.GetComponent <SpriteRenderer> ().DOColor (Color.white, 0.2f).SetDelay (0.3f);


		Transform textTrans = transArmy.GetComponentInChildren<TextMeshPro> ().transform;
		textTrans.DOKill (true);
		textTrans.GetComponentInChildren<TextMeshPro> ().transform.DOPunchScale (Vector3.one * 0.105f, 0.4f, 2, 1);
		
		if(OnTapBuildingButton != null) {
			OnTapBuildingButton(transArmy);
		}
	}

	/// <summary>
	/// Resource plots add speed-collect and have no color flash, only the label punch.
	/// </summary>
	public void OnTapResource1() {
		buildBarUI.ShowUI (transResource1, new BuildBarUI.TYPE[]{ BuildBarUI.TYPE.UPGRADE, BuildBarUI.TYPE.SPEED_BUILD, BuildBarUI.TYPE.SPEED_COLLECT });

		Transform textTrans = transResource1.GetComponentInChildren<TextMeshPro> ().transform;
		textTrans.DOKill (true);
		textTrans.GetComponentInChildren<TextMeshPro> ().transform.DOPunchScale (Vector3.one * 0.105f, 0.4f, 2, 1);

		if(OnTapBuildingButton != null) {
			OnTapBuildingButton(transResource1);
		}
	}

	public void OnTapResource2() {
		buildBarUI.ShowUI (transResource2, new BuildBarUI.TYPE[]{ BuildBarUI.TYPE.UPGRADE, BuildBarUI.TYPE.SPEED_BUILD, BuildBarUI.TYPE.SPEED_COLLECT });

		Transform textTrans = transResource2.GetComponentInChildren<TextMeshPro> ().transform;
		textTrans.DOKill (true);
		textTrans.GetComponentInChildren<TextMeshPro> ().transform.DOPunchScale (Vector3.one * 0.105f, 0.4f, 2, 1);
		
		if(OnTapBuildingButton != null) {
			OnTapBuildingButton(transResource2);
		}
	}

	public void OnTapResource3() {
		buildBarUI.ShowUI (transResource3, new BuildBarUI.TYPE[]{ BuildBarUI.TYPE.UPGRADE, BuildBarUI.TYPE.SPEED_BUILD, BuildBarUI.TYPE.SPEED_COLLECT });

		Transform textTrans = transResource3.GetComponentInChildren<TextMeshPro> ().transform;
		textTrans.DOKill (true);
		textTrans.GetComponentInChildren<TextMeshPro> ().transform.DOPunchScale (Vector3.one * 0.105f, 0.4f, 2, 1);
		
		if(OnTapBuildingButton != null) {
			OnTapBuildingButton(transResource3);
		}
	}

	public void OnTapWarehouse() {
		buildBarUI.ShowUI (transWarehouse, new BuildBarUI.TYPE[]{ BuildBarUI.TYPE.UPGRADE, BuildBarUI.TYPE.SPEED_BUILD });

		transWarehouse.GetComponent <SpriteRenderer> ().DOColor (Color.gray, 0.3f);
		transWarehouse.GetComponent <SpriteRenderer> ().DOColor (Color.white, 0.2f).SetDelay (0.3f);


		Transform textTrans = transWarehouse.GetComponentInChildren<TextMeshPro> ().transform;
		textTrans.DOKill (true);
		textTrans.GetComponentInChildren<TextMeshPro> ().transform.DOPunchScale (Vector3.one * 0.105f, 0.4f, 2, 1);

		if(OnTapBuildingButton != null) {
			OnTapBuildingButton(transWarehouse);
		}
	}

	public void OnTapBaseCamp() {
		buildBarUI.ShowUI (transBasecamp, new BuildBarUI.TYPE[]{ BuildBarUI.TYPE.UPGRADE, BuildBarUI.TYPE.SPEED_BUILD });

		transBasecamp.GetComponent <SpriteRenderer> ().DOColor (Color.gray, 0.3f);
		transBasecamp.GetComponent <SpriteRenderer> ().DOColor (Color.white, 0.2f).SetDelay (0.3f);


		Transform textTrans = transBasecamp.GetComponentInChildren<TextMeshPro> ().transform;
		textTrans.DOKill (true);
		textTrans.GetComponentInChildren<TextMeshPro> ().transform.DOPunchScale (Vector3.one * 0.105f, 0.4f, 2, 1);

		if(OnTapBuildingButton != null) {
			OnTapBuildingButton(transBasecamp);
		}
	}

	/// <summary>
	/// The rank building offers versus and rank actions and has no upgrade or speed-build.
	/// </summary>
	public void OnTapRank() {
		transRank.GetComponent <SpriteRenderer> ().DOColor (Color.gray, 0.3f);
		transRank.GetComponent <SpriteRenderer> ().DOColor (Color.white, 0.2f).SetDelay (0.3f);
		buildBarUI.ShowUI (transRank, new BuildBarUI.TYPE[]{ BuildBarUI.TYPE.VS, BuildBarUI.TYPE.RANK });

		Transform textTrans = transRank.GetComponentInChildren<TextMeshPro> ().transform;
		textTrans.DOKill (true);
		textTrans.GetComponentInChildren<TextMeshPro> ().transform.DOPunchScale (Vector3.one * 0.105f, 0.4f, 2, 1);
		
		if(OnTapBuildingButton != null) {
			OnTapBuildingButton(transRank);
		}
	}

	/// <summary>
	/// Only the renderers are switched, so the text objects stay active and keep their content.
	/// </summary>
	public void HideText(bool ifShouldHide) {
		for (int i = 0; i < texts.Length; i++) {
			texts[i].GetComponent <MeshRenderer> ().enabled = !ifShouldHide;
		}
	}

	/// <summary>
	/// Looks only at direct children of this object by name, and returns null when none matches.
	/// </summary>
	Transform GetBuildTransByCode(string buildCode) {
		return this.transform.FindChild (buildCode);
	}

	void EasyTouch_On_SimpleTap (Gesture gesture)
	{
		// A tap on empty space (nothing picked) closes the build bar, but only once the tutorial
		// has reached TUT_PLAY_LEVEL4, so earlier tutorial steps keep it open.
		if (gesture.pickedObject == null && GameController.Data.TutorialIndex >= (int)OutGameTutorialUI.TUTORIAL.TUT_PLAY_LEVEL4) {
			buildBarUI.HideUI ();
		}
	}

	void OutGameUIManager_OnPanelBringIn (BaseUI obj)
	{
		if (obj == OutGameUIManager.Instance.mainUI) {
		}
	}
	/// <summary>
	/// Covers every building field except the watch tower.
	/// </summary>
	public void BlockAll(bool ifShouldBlock) {
		transCenter.GetComponent<Button>().interactable = !ifShouldBlock;
		transArmy.GetComponent<Button>().interactable = !ifShouldBlock;
		transResource1.GetComponent<Button>().interactable = !ifShouldBlock;
		transResource2.GetComponent<Button>().interactable = !ifShouldBlock;
		transResource3.GetComponent<Button>().interactable = !ifShouldBlock;
		transScience.GetComponent<Button>().interactable = !ifShouldBlock;
		transWarehouse.GetComponent<Button>().interactable = !ifShouldBlock;
		transBasecamp.GetComponent<Button>().interactable = !ifShouldBlock;
		transRank.GetComponent<Button>().interactable = !ifShouldBlock;
	}
	public void BlockButton(Transform trans, bool ifShouldBlock) {
		trans.GetComponent<Button>().interactable = !ifShouldBlock;
	}
}
