/*
 * Runs a linear tutorial as a state machine keyed by toturialIndex. Each step method sets the
 * index, blocks unrelated UI, points arrowMask at one target and shows a message whose
 * localization term is the enum name. Steps advance from OnTapMask, from static events of other UI
 * subscribed in OnEnable, or from onClick listeners added to target buttons, and every handler
 * first checks the current index. Several steps use a coroutine that hides the arrow and waits
 * before pointing again. The final step saves the index and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public class OutGameTutorialUI : MonoBehaviour
{
	// UI 元件
	public ArrowMask2 arrowMask;
	public RectTransform characterRect;
	public RectTransform contentRect;
	public Text textContent;
	
	/// <summary>
	/// Values run 50 to 70 in order; each name is also the localization term key through ToString,
	/// and the value is saved as an int in SelfDestroy, so renaming or renumbering a member changes
	/// both the text and the stored progress.
	/// </summary>
	public enum TUTORIAL
	{
		TUT_GET_AVATAR1 = 50,
		TUT_GET_AVATAR2 = 51,
		TUT_GET_AVATAR3 = 52,

		TUT_GET_PETROL1 = 53,	

		TUT_GET_PETROL2 = 54, // G2 按費洛蒙按鈕
		TUT_GET_PETROL3 = 55,

		TUT_UPGRADE_ARMY1 = 56, // 按兵營按鈕
		TUT_UPGRADE_ARMY2 = 57, // 按兵營面板上的按鈕
		TUT_UPGRADE_ARMY3 = 58, // 立刻升級
		TUT_UPGRADE_ARMY4 = 59, // 再度按兵營按鈕
		TUT_UPGRADE_ARMY5 = 60, // 如果是建造 按加速建造

		TUT_BUILDING_ARMY1 = 61, //按兵營按鈕
		TUT_BUILDING_ARMY2 = 62, //按兵營面板上的按鈕
		TUT_BUILDING_ARMY3 = 63, //按建造面板上的第一個按紐
		TUT_BUILDING_ARMY4 = 64, //按建造士兵
		TUT_BUILDING_ARMY5 = 65, //按加速按鈕
		TUT_BUILDING_ARMY6 = 66, //按關閉按鈕

		TUT_PLAY_LEVEL1 = 67,	// 按戰役
		TUT_PLAY_LEVEL2 = 68,	// 按第一關
		TUT_PLAY_LEVEL3 = 69,	// 按關卡圖示
		TUT_PLAY_LEVEL4 = 70,	// 按開始關卡
	}
	
	/// <summary>
	/// Start overwrites this default with TUT_GET_AVATAR1, but handlers that fire between OnEnable
	/// and Start see the inspector value.
	/// </summary>
	[SerializeField] private TUTORIAL toturialIndex = TUTORIAL.TUT_BUILDING_ARMY1;

	void Start()
	{
		TUT_GET_AVATAR1();
	}
	
	/// <summary>
	/// The events are static and outlive this object, so each subscription here has a matching
	/// removal in OnDisable; the SetActive(false) in SelfDestroy triggers that removal.
	/// </summary>
	private void OnEnable()
	{
		BuildingUI.OnTapBuildingButton += BuildingUI_OnTapBuildingButton;
		BuildBarUI.OnTapBuildBar += BuildBarUI_OnTapBuildBar;
		ResourceUI.OnPetrolCollected += ResourceUI_OnPetrolCollected;
		ProgressBarUI.OnBuildingProgressComplete += OnBuildingUpgraded;
		ArmyItemUI.OnArmyItemComplete += ArmyItemUI_OnArmyItemComplete;
		NameUI.OnNameUpdated += NameUI_OnNameUpdated;
	}
	
	private void OnDisable()
	{
		BuildingUI.OnTapBuildingButton -= BuildingUI_OnTapBuildingButton;
		BuildBarUI.OnTapBuildBar -= BuildBarUI_OnTapBuildBar;
		ResourceUI.OnPetrolCollected -= ResourceUI_OnPetrolCollected;
		ProgressBarUI.OnBuildingProgressComplete -= OnBuildingUpgraded;
		ArmyItemUI.OnArmyItemComplete -= ArmyItemUI_OnArmyItemComplete;
		NameUI.OnNameUpdated -= NameUI_OnNameUpdated;
	}
	
	/// <summary>
	/// Advances the steps that wait for a tap on the mask: AVATAR1 to AVATAR2 and AVATAR3 to
	/// PETROL1. In AVATAR2 the index is not changed.
	/// </summary>
	public void OnTapMask()
	{
		if (toturialIndex == TUTORIAL.TUT_GET_AVATAR1)
				TUT_GET_AVATAR2();
		else if (toturialIndex == TUTORIAL.TUT_GET_AVATAR2)
		{
			// Hides the message and character and makes the mask clear and non-raycasting so taps
			// reach the UI beneath; AVATAR2 then ends through NameUI_OnNameUpdated.
			HideMsg();
			ShowGirl(true, false);
			arrowMask.raycastTarget = false;
			arrowMask.color = Color.clear;
		}
		else if (toturialIndex == TUTORIAL.TUT_GET_AVATAR3)
			TUT_GET_PETROL1();
	}
	
	/// <summary>
	/// Opening step: a full-screen mask with no arrow, with the main UI and all buildings blocked,
	/// so progress needs a tap on the mask.
	/// </summary>
	private void TUT_GET_AVATAR1()
	{
		toturialIndex = TUTORIAL.TUT_GET_AVATAR1;
		
		arrowMask.HideArrow();
		arrowMask.SetMaskRect(null);
		SetMaskClick();
		
		OutGameUIManager.Instance.BlockUI(OutGameUIManager.Instance.mainUI, true);
		
		OutGameUIManager.Instance.buildingUI.BlockAll(true);
		
		ShowMsg(toturialIndex.ToString(), -240);
	}
	
	/// <summary>
	/// Same lockdown as AVATAR1 but also opens the name UI; the name update, not a mask tap, moves
	/// on to AVATAR3.
	/// </summary>
	private void TUT_GET_AVATAR2()
	{
		toturialIndex = TUTORIAL.TUT_GET_AVATAR2;
		
		arrowMask.HideArrow();
		arrowMask.SetMaskRect(null);
		SetMaskClick();
		
		OutGameUIManager.Instance.BlockUI(OutGameUIManager.Instance.mainUI, true);

		OutGameUIManager.Instance.PopupNameUI();
		OutGameUIManager.Instance.buildingUI.BlockAll(true);
		
		ShowMsg(toturialIndex.ToString(), -240);
	}
	
	private void TUT_GET_AVATAR3()
	{
		toturialIndex = TUTORIAL.TUT_GET_AVATAR3;
		// Restores the half-transparent black mask and raycasting that the AVATAR2 tap turned off.
		arrowMask.color = new Color(0,0,0,0.5f);
		arrowMask.raycastTarget = true;
		
		arrowMask.HideArrow();
		arrowMask.SetMaskRect(null);
		SetMaskClick();
		
		OutGameUIManager.Instance.BlockUI(OutGameUIManager.Instance.mainUI, true);
		OutGameUIManager.Instance.buildingUI.BlockAll(true);
		
		// Dragging is turned off and the camera moved to (3.5, -1.8); this class never sets
		// CanDrag back to true.
		UICamera.Instance.CanDrag = false;
		UICamera.Instance.Move(3.5f, -1.8f);
		
		// The translated term is used as a format string with the nickname as argument, so
		// ShowLocalMsg is used because the text is already translated.
		ShowLocalMsg(string.Format(LocalizationManager.GetTermTranslation(toturialIndex.ToString()) , PlayData.NickName), -240);
	}
	
	private void TUT_GET_PETROL1()
	{
		toturialIndex = TUTORIAL.TUT_GET_PETROL1;
		
		// Calls FillCollect on the ResourceUI of transResource2 before pointing at it; the step
		// advances when ResourceUI.OnPetrolCollected reports that same transform.
		OutGameUIManager.Instance.buildingUI.transResource2.GetComponent<ResourceUI>().FillCollect();
		
		arrowMask.ShowArrow(OutGameUIManager.Instance.buildingUI.transResource2, true);
		SetArrowClick();
		
		OutGameUIManager.Instance.BlockUI(OutGameUIManager.Instance.mainUI, true);
		
		OutGameUIManager.Instance.buildingUI.BlockAll(true);
		OutGameUIManager.Instance.buildingUI.BlockButton(OutGameUIManager.Instance.buildingUI.transResource2, false);
		
		ShowMsg(toturialIndex.ToString(), -240);
	}
	
	private void TUT_GET_PETROL2()
	{
		toturialIndex = TUTORIAL.TUT_GET_PETROL2;
		
		arrowMask.ShowArrow(OutGameUIManager.Instance.buildingUI.transResource2, true);
		SetArrowClick();
		
		ShowMsg(toturialIndex.ToString(), -240);
	}
	
	/// <summary>
	/// Leaves only the speed-collect button on the build bar usable; tapping it, reported by
	/// BuildBarUI.OnTapBuildBar, starts UPGRADE_ARMY1.
	/// </summary>
	private void TUT_GET_PETROL3()
	{
		toturialIndex = TUTORIAL.TUT_GET_PETROL3;
		
		OutGameUIManager.Instance.buildingUI.BlockAll(true);
		OutGameUIManager.Instance.buildingUI.buildBarUI.BlockAll(true);
		OutGameUIManager.Instance.buildingUI.buildBarUI.BlockButton(OutGameUIManager.Instance.buildingUI.buildBarUI.speedCollectButtonObj, false);
		
		StartCoroutine(TUT_GET_PETROL3_1());
	}
	
	/// <summary>
	/// Hides the old arrow first and waits half a second before showing the new one and the
	/// message.
	/// </summary>
	private IEnumerator TUT_GET_PETROL3_1()
	{
		arrowMask.HideArrow();
		
		yield return new WaitForSeconds(0.5f);
		
		arrowMask.ShowArrow(OutGameUIManager.Instance.buildingUI.buildBarUI.speedCollectButtonObj.transform, true);
		SetArrowClick();
		
		ShowMsg(toturialIndex.ToString(), -240);
	}
	
	/// <summary>
	/// Only the army building stays tappable; the camera move and arrow come from the coroutine.
	/// </summary>
	private void TUT_UPGRADE_ARMY1()
	{
		toturialIndex = TUTORIAL.TUT_UPGRADE_ARMY1;
		
		OutGameUIManager.Instance.buildingUI.BlockAll(true);
		OutGameUIManager.Instance.buildingUI.BlockButton(OutGameUIManager.Instance.buildingUI.transArmy, false);
		
		StartCoroutine(TUT_UPGRADE_ARMY1_1());
	}
	
	private IEnumerator TUT_UPGRADE_ARMY1_1()
	{
		arrowMask.SetMaskRect(null);
		arrowMask.HideArrow();
		
		UICamera.Instance.CanDrag = false;
		// Moves the camera to the mirrored x of the AVATAR3 position (3.5, -1.8) and waits one
		// second before pointing at transArmy.
		UICamera.Instance.Move(-3.5f, -1.8f);
		
		yield return new WaitForSeconds(1.0f);
		
		arrowMask.ShowArrow(OutGameUIManager.Instance.buildingUI.transArmy, true);
		SetArrowClick();
		
		// A height of 240 places the message box at y 240 instead of the -240 used in the earlier
		// steps.
		ShowMsg(toturialIndex.ToString(), 240);
	}
	
	private void TUT_UPGRADE_ARMY2()
	{
		toturialIndex = TUTORIAL.TUT_UPGRADE_ARMY2;
		
		OutGameUIManager.Instance.buildingUI.BlockAll(true);
		OutGameUIManager.Instance.buildingUI.buildBarUI.BlockAll(true);
		OutGameUIManager.Instance.buildingUI.buildBarUI.BlockButton(OutGameUIManager.Instance.buildingUI.buildBarUI.upgradeButtonObj, false);
		
		StartCoroutine(TUT_UPGRADE_ARMY2_1());
	}
	
	private IEnumerator TUT_UPGRADE_ARMY2_1()
	{
		arrowMask.HideArrow();
		
		yield return new WaitForSeconds(0.5f);
		
		arrowMask.ShowArrow(OutGameUIManager.Instance.buildingUI.buildBarUI.upgradeButtonObj.transform, true);
		SetArrowClick();
		
		ShowMsg(toturialIndex.ToString(), 240);
	}
	
	private void TUT_UPGRADE_ARMY3()
	{
		toturialIndex = TUTORIAL.TUT_UPGRADE_ARMY3;

		// Blocks the currently open panel, then re-enables only the upgrade-time button on the
		// upgrade UI.
		OutGameUIManager.Instance.BlockCurrentUI(true);

		OutGameUIManager.Instance.upgradeUI.buttonUpgradeTime.interactable = true;

		RectTransform targetRect = OutGameUIManager.Instance.upgradeUI.buttonUpgradeTime.GetComponent<RectTransform>();
		arrowMask.ShowArrow(targetRect, false);
		SetArrowClick();

		ShowMsg(toturialIndex.ToString(), 240);

		// The listener stays on the button after this step; the index check makes later clicks do
		// nothing here.
		OutGameUIManager.Instance.upgradeUI.buttonUpgradeTime.onClick.AddListener (()=>{
			if (toturialIndex == TUTORIAL.TUT_UPGRADE_ARMY3)
				TUT_UPGRADE_ARMY4();
			return;
		});
	}
	
	private void TUT_UPGRADE_ARMY4()
	{
		toturialIndex = TUTORIAL.TUT_UPGRADE_ARMY4;
		
		OutGameUIManager.Instance.buildingUI.BlockAll(true);
		OutGameUIManager.Instance.buildingUI.BlockButton(OutGameUIManager.Instance.buildingUI.transArmy, false);

		arrowMask.ShowArrow(OutGameUIManager.Instance.buildingUI.transArmy, true);
		SetArrowClick();
		
		ShowMsg(toturialIndex.ToString(), 240);
	}
	
	/// <summary>
	/// Leaves only the speed-build button usable. Tapping it moves the mask to transArmy and hides
	/// the arrow in BuildBarUI_OnTapBuildBar without changing the index.
	/// </summary>
	private void TUT_UPGRADE_ARMY5()
	{
		toturialIndex = TUTORIAL.TUT_UPGRADE_ARMY5;
		
		OutGameUIManager.Instance.buildingUI.buildBarUI.BlockAll(true);
		OutGameUIManager.Instance.buildingUI.buildBarUI.BlockButton(OutGameUIManager.Instance.buildingUI.buildBarUI.speedBuildButtonObj, false);
		
		StartCoroutine(TUT_UPGRADE_ARMY5_1());
	}
	
	private IEnumerator TUT_UPGRADE_ARMY5_1()
	{
		arrowMask.HideArrow();
		
		yield return new WaitForSeconds(0.5f);
		
		// The completion is reported through OnBuildingUpgraded rather than this tap.
		arrowMask.ShowArrow(OutGameUIManager.Instance.buildingUI.buildBarUI.speedBuildButtonObj.transform, true);
		
		SetArrowClick();
		
		ShowMsg(toturialIndex.ToString(), 240);
	}
	
	//建造士兵
	private void TUT_BUILDING_ARMY1()
	{
		// Entered from OnBuildingUpgraded once the army building finishes; moves the camera as
		// UPGRADE_ARMY1 does and points at transArmy after one second.
		toturialIndex = TUTORIAL.TUT_BUILDING_ARMY1;
		
		UICamera.Instance.CanDrag = false;
		UICamera.Instance.Move(-3.5f, -1.8f);
		
		StartCoroutine(TUT_BUILDING_ARMY1_1());
	}
	
	private IEnumerator TUT_BUILDING_ARMY1_1()
	{
		yield return new WaitForSeconds(1.0f);
		
		arrowMask.ShowArrow(OutGameUIManager.Instance.buildingUI.transArmy, true);
		SetArrowClick();
		
		ShowMsg(toturialIndex.ToString(), 240);
	}
	
	private void TUT_BUILDING_ARMY2()
	{
		toturialIndex = TUTORIAL.TUT_BUILDING_ARMY2;
		
		OutGameUIManager.Instance.buildingUI.BlockAll(true);
		OutGameUIManager.Instance.buildingUI.buildBarUI.BlockAll(true);
		OutGameUIManager.Instance.buildingUI.buildBarUI.BlockButton(OutGameUIManager.Instance.buildingUI.buildBarUI.armyButtonObj, false);
		
		StartCoroutine(TUT_BUILDING_ARMY2_1());
	}
	
	private IEnumerator TUT_BUILDING_ARMY2_1()
	{
		yield return new WaitForSeconds(1.0f);

		arrowMask.ShowArrow(OutGameUIManager.Instance.buildingUI.buildBarUI.armyButtonObj.transform, true);
		SetArrowClick();
		ShowMsg(toturialIndex.ToString(), 240);
	}
	
	private void TUT_BUILDING_ARMY3()
	{
		toturialIndex = TUTORIAL.TUT_BUILDING_ARMY3;

		OutGameUIManager.Instance.BlockCurrentUI(true);

		StartCoroutine(TUT_BUILDING_ARMY3_1());
	}
	
	private IEnumerator TUT_BUILDING_ARMY3_1()
	{
		arrowMask.HideArrow();
		arrowMask.SetMaskRect(null);

		yield return new WaitForSeconds(1.0f);

		// scrollview 禁止拖曳
		OutGameUIManager.Instance.armyUI.scrollRect.enabled = false;

		// Takes the third item of the army grid (child index 2), so the grid needs at least three
		// children; its build button is the one enabled and pointed at.
		GameObject buildButtonObj = OutGameUIManager.Instance.armyUI.gridRect.GetChild(2).GetComponent<ArmyItemUI>().buildButtonObj;
		buildButtonObj.GetComponent<Button>().interactable = true;
		
		arrowMask.ShowArrow(buildButtonObj.GetComponent<RectTransform>(), false);
		SetArrowClick();
		ShowMsg(toturialIndex.ToString(), 200);
		ShowGirl(true, true);

		buildButtonObj.GetComponent<Button>().onClick.AddListener(()=>{
			if (toturialIndex == TUTORIAL.TUT_BUILDING_ARMY3)
				TUT_BUILDING_ARMY4();
		});
	}
	
	// 第一次點擊建造
	private void TUT_BUILDING_ARMY4()
	{
		toturialIndex = TUTORIAL.TUT_BUILDING_ARMY4;

		// Presets the build count to 10 before the player taps the build button.
		OutGameUIManager.Instance.armyUI.buildArmyUI.SetBuildCount(10);

		RectTransform buildButtonRect = OutGameUIManager.Instance.armyUI.buildArmyUI.buildButtonRect;
		arrowMask.ShowArrow(buildButtonRect, false);
		SetArrowClick();
		ShowMsg(toturialIndex.ToString(), 200);

		buildButtonRect.GetComponent<Button>().interactable = true;
		buildButtonRect.GetComponent<Button>().onClick.AddListener(()=>{
			if (toturialIndex == TUTORIAL.TUT_BUILDING_ARMY4)
				TUT_BUILDING_ARMY5();
		});
	}
	
	// 第一次，點加速
	private void TUT_BUILDING_ARMY5()
	{
		// The speed-up button gets no listener; the step advances when
		// ArmyItemUI.OnArmyItemComplete fires, for any army code.
		toturialIndex = TUTORIAL.TUT_BUILDING_ARMY5;

		StartCoroutine(TUT_BUILDING_ARMY5_1());
	}

	private IEnumerator TUT_BUILDING_ARMY5_1()
	{
		arrowMask.HideArrow();
		arrowMask.SetMaskRect(null);

		yield return new WaitForSeconds(1.0f);

		// The speed-up button is taken from the first grid item (child 0), while BUILDING_ARMY3
		// used the third.
		RectTransform targetRect = OutGameUIManager.Instance.armyUI.gridRect.GetChild (0).GetComponent<ArmyItemUI> ().speedUpRect;
		
		arrowMask.ShowArrow(targetRect, false);
		SetArrowClick();
		
		targetRect.GetComponent<Button>().interactable = true;
		ShowMsg(toturialIndex.ToString(), 200);
		ShowGirl(false, true);
	}

	// 快速加速， 點執行
	private void TUT_BUILDING_ARMY6()
	{
		toturialIndex = TUTORIAL.TUT_BUILDING_ARMY6;

		StartCoroutine(TUT_BUILDING_ARMY6_1());
	}

	private IEnumerator TUT_BUILDING_ARMY6_1()
	{
		arrowMask.HideArrow();
		arrowMask.SetMaskRect(null);
		ShowGirl(true, false);
		HideMsg();

		yield return new WaitForSeconds(1.5f);

		RectTransform targetRect = OutGameUIManager.Instance.armyUI.closeRect;
		
		arrowMask.ShowArrow(targetRect, true);
		SetArrowClick();

		targetRect.GetComponent<Button>().interactable = true;

		ShowMsg(toturialIndex.ToString(), -180);

		targetRect.GetComponent<Button>().onClick.AddListener(()=>{
			if (toturialIndex == TUTORIAL.TUT_BUILDING_ARMY6)
				TUT_PLAY_LEVEL1();
		});
	}
	
	// 按戰役
	private void TUT_PLAY_LEVEL1()
	{
		toturialIndex = TUTORIAL.TUT_PLAY_LEVEL1;

		RectTransform targetRect = OutGameUIManager.Instance.mainUI.bottomUI.campaignRect;

		arrowMask.ShowArrow(targetRect, false);
		SetArrowClick();

		targetRect.GetComponent<Button>().interactable = true;
		ShowMsg(toturialIndex.ToString(), 200);

		ShowGirl(true, true);

		targetRect.GetComponent<Button>().onClick.AddListener(()=>{
			if (toturialIndex == TUTORIAL.TUT_PLAY_LEVEL1)
				TUT_PLAY_LEVEL2();
		});
	}

	// 按第一關
	private void TUT_PLAY_LEVEL2()
	{
		toturialIndex = TUTORIAL.TUT_PLAY_LEVEL2;

		RectTransform targetRect = OutGameUIManager.Instance.chapterUI.chapterItems[0].GetComponent<RectTransform>();

		arrowMask.ShowArrow(targetRect, false);
		SetArrowClick();
		OutGameUIManager.Instance.BlockCurrentUI(true);

		targetRect.GetComponent<Button>().interactable = true;
		ShowMsg(toturialIndex.ToString(), 220);
		ShowGirl(false, true);

		targetRect.GetComponent<Button>().onClick.AddListener(()=>{
			if (toturialIndex == TUTORIAL.TUT_PLAY_LEVEL2)
				TUT_PLAY_LEVEL3();
		});
	}

	// 按關卡圖示
	private void TUT_PLAY_LEVEL3()
	{
		toturialIndex = TUTORIAL.TUT_PLAY_LEVEL3;

		// First level node; its Button is found among the node's children, and dragging of the
		// level view is blocked.
		RectTransform targetRect = OutGameUIManager.Instance.levelUI.nodes[0].rectTransform();

		arrowMask.ShowArrow(targetRect, true);
		SetArrowClick();
		OutGameUIManager.Instance.BlockCurrentUI(true);
		OutGameUIManager.Instance.levelUI.BlockDrag(true);

		targetRect.GetComponentInChildren<Button>().interactable = true;
		ShowMsg(toturialIndex.ToString(), -210);
		ShowGirl(false, true);

		// Starts PLAY_LEVEL4 as a coroutine, since that step waits before pointing.
		targetRect.GetComponentInChildren<Button>().onClick.AddListener(()=>{
			if (toturialIndex == TUTORIAL.TUT_PLAY_LEVEL3)
			StartCoroutine(TUT_PLAY_LEVEL4());
		});
	}

	// 按開始關卡
	private IEnumerator TUT_PLAY_LEVEL4()
	{
		// The index is set before the one-second wait, so a second click on the node no longer
		// starts this step again.
		toturialIndex = TUTORIAL.TUT_PLAY_LEVEL4;

		yield return new WaitForSeconds(1.0f);

		RectTransform targetRect = OutGameUIManager.Instance.levelUI.levelPopup.startRect;

		arrowMask.ShowArrow(targetRect, false);
		SetArrowClick();

		targetRect.GetComponentInChildren<Button>().interactable = true;
		HideMsg();
		ShowGirl(true, false);

		targetRect.GetComponent<Button>().onClick.AddListener(()=>{
			if (toturialIndex == TUTORIAL.TUT_PLAY_LEVEL4)
				SelfDestroy();
		});
	}

	/// <summary>
	/// Ends the tutorial: stores (int)TUT_PLAY_LEVEL4, which is 70, as the saved tutorial index,
	/// saves, then deactivates the object, which runs OnDisable and drops the event subscriptions.
	/// </summary>
	private void SelfDestroy()
	{
		GameController.Game.levelDirection = GameManager.DIRECTION.LEVEL;
		GameController.Data.TutorialIndex = (int) toturialIndex;
		GameController.NetData.SaveData();
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Looks content up as a localization term and shows the box at the given y of
	/// anchoredPosition, keeping x, with an open sound.
	/// </summary>
	public void ShowMsg(string content, int height)
	{
		contentRect.gameObject.SetActive(true);
		textContent.text = LocalizationManager.GetTermTranslation(content);
		Vector3 pos = contentRect.anchoredPosition;
		pos.y = height;
		contentRect.anchoredPosition = pos;
		GameController.Sound.PlaySound("Sound/11_UI/Open", Vector3.zero);
	}

	public void ShowLocalMsg(string content, int height)
	{
		contentRect.gameObject.SetActive(true);
		textContent.text = content;
		Vector3 pos = contentRect.anchoredPosition;
		pos.y = height;
		contentRect.anchoredPosition = pos;
		GameController.Sound.PlaySound("Sound/11_UI/Open", Vector3.zero);
	}
	
	public void HideMsg()
	{
		contentRect.gameObject.SetActive(false);
	}
	
	// 角色動畫
	private void ShowGirl(bool isLeft, bool ifShouldShow)
	{
		// Sets visibility first, then completes and kills any running tween on the rect with
		// DOKill(true) before repositioning; isLeft is ignored when hiding.
		characterRect.gameObject.SetActive(ifShouldShow);
		characterRect.DOKill(true);
		if(!ifShouldShow)	return;

		// Left: anchored at the bottom-left corner, 125 right and 250 up, with x scale -1 to
		// mirror it; right: bottom-right corner, 125 left, normal scale.
		if(isLeft)
		{
			characterRect.anchorMin = Vector2.zero;
			characterRect.anchorMax = Vector2.zero;
			characterRect.anchoredPosition = new Vector2(125, 250);
			characterRect.transform.localScale = new Vector3(-1,1,1);
		}	
		else
		{
			characterRect.anchorMin = Vector2.right;
			characterRect.anchorMax = Vector2.right;
			characterRect.anchoredPosition = new Vector2(-125, 250);
			characterRect.transform.localScale = Vector3.one;
		}
	}

	// 設定遮罩可以點擊
	private void SetMaskClick()
	{
		// Mask-click mode for steps advanced by OnTapMask; it also activates the mask object,
		// which SetArrowClick does not.
		arrowMask.EnableGraphicRaycaster(true);
		arrowMask.EnableMaskClick(true);

		arrowMask.gameObject.SetActive(true);
	}

	private void SetArrowClick()
	{
		// Arrow mode: raycasting stays on but mask clicks are turned off, so the step waits for
		// the target's own event or listener.
		arrowMask.EnableGraphicRaycaster(true);
		arrowMask.EnableMaskClick(false);
	}

	/// <summary>
	/// Routes building taps by both the tapped transform and the current index: a transArmy tap
	/// moves UPGRADE_ARMY1 to 2, BUILDING_ARMY1 to 2, or UPGRADE_ARMY4 to 5.
	/// </summary>
	private void BuildingUI_OnTapBuildingButton(Transform buildingTrans)
	{
		Debug.Log ("BuildingUI_OnTapBuildingButton : " + buildingTrans + " -- " + toturialIndex);

		if(buildingTrans == OutGameUIManager.Instance.buildingUI.transResource2 && toturialIndex == TUTORIAL.TUT_GET_PETROL2)
			TUT_GET_PETROL3();
		else if(buildingTrans == OutGameUIManager.Instance.buildingUI.transArmy && toturialIndex == TUTORIAL.TUT_UPGRADE_ARMY1)
			TUT_UPGRADE_ARMY2();
		else if(buildingTrans == OutGameUIManager.Instance.buildingUI.transArmy && toturialIndex == TUTORIAL.TUT_BUILDING_ARMY1)
			TUT_BUILDING_ARMY2();
		else if(buildingTrans == OutGameUIManager.Instance.buildingUI.transArmy && toturialIndex == TUTORIAL.TUT_UPGRADE_ARMY4)
			TUT_UPGRADE_ARMY5();
	}
	
	/// <summary>
	/// Routes build-bar taps by button and index; each button here matches exactly one step.
	/// </summary>
	private void BuildBarUI_OnTapBuildBar(GameObject buttonObj)
	{
		Debug.Log ("BuildBarUI_OnTapBuildBar : " + buttonObj + " -- " + toturialIndex);

		if(buttonObj == OutGameUIManager.Instance.buildingUI.buildBarUI.speedCollectButtonObj && toturialIndex == TUTORIAL.TUT_GET_PETROL3)
			TUT_UPGRADE_ARMY1();
		else if(buttonObj == OutGameUIManager.Instance.buildingUI.buildBarUI.upgradeButtonObj && toturialIndex == TUTORIAL.TUT_UPGRADE_ARMY2)
			TUT_UPGRADE_ARMY3();
		else if(buttonObj == OutGameUIManager.Instance.buildingUI.buildBarUI.armyButtonObj && toturialIndex == TUTORIAL.TUT_BUILDING_ARMY2)
			TUT_BUILDING_ARMY3();
		else if(buttonObj == OutGameUIManager.Instance.buildingUI.buildBarUI.speedBuildButtonObj && toturialIndex == TUTORIAL.TUT_UPGRADE_ARMY5)
		{
			arrowMask.SetMaskTrans(OutGameUIManager.Instance.buildingUI.transArmy);
			arrowMask.HideArrow();
		}
	}

	private void ResourceUI_OnPetrolCollected(Transform resourceTrans)
	{
		if(resourceTrans == OutGameUIManager.Instance.buildingUI.transResource2 && toturialIndex == TUTORIAL.TUT_GET_PETROL1)
			TUT_GET_PETROL2();
	}

	/// <summary>
	/// Only the army building's completion, reported while at UPGRADE_ARMY5, starts the
	/// soldier-building steps.
	/// </summary>
	private void OnBuildingUpgraded(string buildCode)
	{
		if (buildCode == Constant.BUILDING_ARMY && toturialIndex == TUTORIAL.TUT_UPGRADE_ARMY5)
			TUT_BUILDING_ARMY1();
	}

	/// <summary>
	/// armyCode is not checked: any item completing during BUILDING_ARMY5 advances.
	/// </summary>
	private void ArmyItemUI_OnArmyItemComplete(string armyCode)
	{
		if(toturialIndex == TUTORIAL.TUT_BUILDING_ARMY5)
			TUT_BUILDING_ARMY6();
	}

	/// <summary>
	/// Ends AVATAR2 once NameUI reports that the name was updated.
	/// </summary>
	private void NameUI_OnNameUpdated()
	{
		if(toturialIndex == TUTORIAL.TUT_GET_AVATAR2)
			TUT_GET_AVATAR3();
	}
}
