/*
 * Runs a step-by-step in-game tutorial as a state machine keyed by the serialized toturialIndex
 * field. Each step method records its step, configures the ArrowMask (which rect it masks, whether
 * taps hit the mask or pass through, where the arrow points), moves the message box and character,
 * and then waits for input. Three inputs advance the steps: taps through OnTapMask, swipe ends
 * from EasyTouch, and troops added through BaseBody.OnTroopAdded. Each handler checks the current
 * step, so input that doesn't match the expected step is ignored. The order is welcome, two drags,
 * gold, population, radar, three army adds and game start, after which TUT_GAME_GO tears the
 * tutorial down and saves the step.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;

public class InGameTutorialUI : MonoBehaviour
{

	/// <summary>
	/// Step ids; the numeric value of the last step reached is what SelfDestroy stores in
	/// GameController.Data.TutorialIndex, so TUT_GAME_START stores 40.
	/// </summary>
	public enum TUTORIAL
	{
		TUT_WELCOME = 0,
		TUT_DRAG_RIGHT = 1,
		TUT_DRAG_LEFT = 2,
		TUT_SHOW_GOLD = 3,
		TUT_SHOW_POPULATION = 4,
		TUT_SHOW_RADAR = 5,
		TUT_ADD_ARMY1 = 6,
		TUT_ADD_ARMY2 = 7,
		TUT_ADD_ARMY3 = 8,

		TUT_GAME_START = 40
	}

	public ArrowMask arrowMask;
	public RectTransform characterRect;
	public RectTransform contentRect;
	public Text textContent;
    public RectTransform screenRect;
    public RectTransform tempRect;

    /// <summary>
    /// Current step; every input handler compares against this before advancing, so the field must
    /// be set at the start of each step method.
    /// </summary>
    [SerializeField]
    TUTORIAL toturialIndex;

	void Start ()
    {
		// Unity calls OnEnable before Start, so all three handlers are already subscribed when the
		// first step is shown.
		TUT_WELCOME();
	}

    void OnEnable()
    {
        EasyTouch.On_SwipeEnd += EasyTouch_On_SwipeEnd;
        BaseBody.OnTroopAdded += BaseBody_OnTroopAdded;
        GameManager.OnGameStart += GameManager_OnGameStart;
    }

    void GameManager_OnGameStart()
    {
    }

    /// <summary>
    /// Removes the three handlers subscribed in OnEnable.
    /// </summary>
    void OnDisable()
    {
        EasyTouch.On_SwipeEnd -= EasyTouch_On_SwipeEnd;
        BaseBody.OnTroopAdded -= BaseBody_OnTroopAdded;
        GameManager.OnGameStart -= GameManager_OnGameStart;
    }

	void TUT_WELCOME()
	{
		toturialIndex = TUTORIAL.TUT_WELCOME;

		arrowMask.HideArrow();
		// The welcome step masks the message box with mask clicks enabled; OnTapMask moves from
		// this step to the drag step.
		arrowMask.SetMask(contentRect);
		arrowMask.EnableRaycastBlock(false);
		arrowMask.EnableGraphicRaycaster(true);
		arrowMask.EnableMaskClick(true);

		ShowMsg(toturialIndex.ToString(), -308);
		ShowGirl(true, true);
	}

    void TUT_DRAG_RIGHT()
    {
        toturialIndex = TUTORIAL.TUT_DRAG_RIGHT;

		arrowMask.EnableRaycastBlock(false);
		arrowMask.EnableGraphicRaycaster(false);
		arrowMask.EnableMaskClick(false);
		arrowMask.gameObject.SetActive(true);

		arrowMask.HideArrow();
		// Drag steps mask the whole screen with clicks and the graphic raycaster off, so they
		// advance only through EasyTouch_On_SwipeEnd, not through taps.
		arrowMask.SetMask(screenRect);

		ShowMsg(toturialIndex.ToString(), -308);
    }

    void TUT_DRAG_LEFT()
    {
		toturialIndex = TUTORIAL.TUT_DRAG_LEFT;

		arrowMask.EnableGraphicRaycaster(false);
		arrowMask.EnableRaycastBlock(false);
		arrowMask.EnableMaskClick(false);
		arrowMask.gameObject.SetActive(true);

		arrowMask.HideArrow();
		arrowMask.SetMask(screenRect);

        ShowMsg(toturialIndex.ToString(), -308);
    }

    void TUT_ADD_ARMY()
    {
        // The step is set before the coroutine starts, so troop events during its one-second wait
        // are already matched against TUT_ADD_ARMY1.
        toturialIndex = TUTORIAL.TUT_ADD_ARMY1;
        ShowGirl(true, false);
        InGameUIManager.Instance.GotoGameUI();
        InGameUIManager.Instance.BlockCurrentUI(true);
        StartCoroutine(TUT_ADD_ARMY1());
    }

    IEnumerator TUT_ADD_ARMY1()
    {
		arrowMask.EnableGraphicRaycaster(false);
		arrowMask.EnableMaskClick(false);
		arrowMask.EnableRaycastBlock(true);
        // The mask stays hidden for one second while the message shows, then returns with an arrow
        // on army button 0.
        arrowMask.gameObject.SetActive(false);

        ShowMsg(toturialIndex.ToString(), 200);

        ShowGirl(false, true);

        yield return new WaitForSeconds(1);


		arrowMask.gameObject.SetActive(true);
		arrowMask.EnableRaycastBlock(true);
		arrowMask.EnableGraphicRaycaster(true);
		arrowMask.EnableMaskClick(false);
        // Camera touch stays blocked until TUT_GAME_GO, and the camera is centred on TeamA so the
        // added troop is in view.
        ModelCamera.Instance.BlockTouch(true);
        ModelCamera.Instance.MoveX(TeamA.Instance.transform.position.x);
		arrowMask.ShowArrow(InGameUIManager.Instance.gameUI.bottomBarUI.GetArmyButton(0), false);
        InGameUIManager.Instance.gameUI.bottomBarUI.GetArmyButton(0).GetComponent<Button>().interactable = true;
    }

    void TUT_ADD_ARMY2()
    {
        toturialIndex = TUTORIAL.TUT_ADD_ARMY2;
        ShowGirl(true, false);
		arrowMask.gameObject.SetActive(true);
		arrowMask.EnableRaycastBlock(true);
		arrowMask.EnableGraphicRaycaster(true);
		arrowMask.EnableMaskClick(false);

        ShowMsg(toturialIndex.ToString(), 200);
		arrowMask.ShowArrow(InGameUIManager.Instance.gameUI.bottomBarUI.GetArmyButton(1), false);

        // Only the button the arrow points at is made interactable, so each army step allows a tap
        // on one button.
        InGameUIManager.Instance.gameUI.bottomBarUI.GetArmyButton(0).GetComponent<Button>().interactable = false;
        InGameUIManager.Instance.gameUI.bottomBarUI.GetArmyButton(1).GetComponent<Button>().interactable = true;
        InGameUIManager.Instance.gameUI.bottomBarUI.GetArmyButton(2).GetComponent<Button>().interactable = false;
    }

    void TUT_ADD_ARMY3()
    {
        toturialIndex = TUTORIAL.TUT_ADD_ARMY3;
        ShowGirl(true, false);
		arrowMask.gameObject.SetActive(true);
		arrowMask.EnableRaycastBlock(true);
		arrowMask.EnableGraphicRaycaster(true);
		arrowMask.EnableMaskClick(false);

        ShowMsg(toturialIndex.ToString(), 200);
		arrowMask.ShowArrow(InGameUIManager.Instance.gameUI.bottomBarUI.GetArmyButton(2), false);

        InGameUIManager.Instance.gameUI.bottomBarUI.GetArmyButton(0).GetComponent<Button>().interactable = false;
        InGameUIManager.Instance.gameUI.bottomBarUI.GetArmyButton(1).GetComponent<Button>().interactable = false;
        InGameUIManager.Instance.gameUI.bottomBarUI.GetArmyButton(2).GetComponent<Button>().interactable = true;
    }

    void TUT_SHOW_GOLD()
    {
        InGameUIManager.Instance.GotoGameUI();
        toturialIndex = TUTORIAL.TUT_SHOW_GOLD;
        // The game UI is opened first and the arrow and mask wait one second before they are
        // placed on the gold rect.
        StartCoroutine(TUT_SHOW_GOLD2());
    }

    IEnumerator TUT_SHOW_GOLD2()
    {
        yield return new WaitForSeconds(1f);
        SetMaskClick();

		arrowMask.gameObject.SetActive(true);
		arrowMask.ShowArrow(InGameUIManager.Instance.gameUI.topBarUI.goldRect, true);
        arrowMask.SetMask(InGameUIManager.Instance.gameUI.topBarUI.goldRect);
        ShowMsg(toturialIndex.ToString(), -308);
    }

    void TUT_SHOW_POPULATION()
    {
		toturialIndex = TUTORIAL.TUT_SHOW_POPULATION;
		// Each top-bar step switches to tap mode and points the arrow at one rect; OnTapMask
		// chains gold to population to radar to the army steps.
		SetMaskClick();

		arrowMask.gameObject.SetActive(true);
		arrowMask.ShowArrow(InGameUIManager.Instance.gameUI.topBarUI.populationRect, true);
		arrowMask.SetMask(InGameUIManager.Instance.gameUI.topBarUI.populationRect);
        ShowMsg(toturialIndex.ToString(), -308);
    }

    void TUT_SHOW_RADAR()
    {
		toturialIndex = TUTORIAL.TUT_SHOW_RADAR;
		SetMaskClick();

		arrowMask.gameObject.SetActive(true);
		arrowMask.ShowArrow(InGameUIManager.Instance.gameUI.topBarUI.radarRect, true);
		arrowMask.SetMask(InGameUIManager.Instance.gameUI.topBarUI.radarRect);
		ShowMsg(toturialIndex.ToString(), -308);
    }

    void TUT_GAME_START()
    {
        toturialIndex = TUTORIAL.TUT_GAME_START;
		SetMaskClick();

		arrowMask.HideArrow();
		arrowMask.gameObject.SetActive(true);
        ShowMsg(toturialIndex.ToString(), -308);
    }

	void TUT_GAME_GO()
	{
        //引导结束

		arrowMask.EnableMaskClick(false);
        arrowMask.gameObject.SetActive(false);
        arrowMask.EnableGraphicRaycaster(true);
        ModelCamera.Instance.BlockTouch(false);
        InGameUIManager.Instance.GotoMissionUI();
        InGameUIManager.Instance.BlockUI(InGameUIManager.Instance.gameUI, false);
		// Slides the message box down to y -500 over half a second; SelfDestroy runs only when
		// that tween completes.
		contentRect.DOAnchorPosY(-500, .5f).OnComplete(SelfDestroy);
	}

	void SelfDestroy()
	{
		// Reached only from TUT_GAME_START, so the saved value is 40.
		GameController.Data.TutorialIndex = (int)toturialIndex;
		gameObject.SetActive(false);
	}

	public void OnTapMask()
	{
		// Taps during the drag and army steps fall through every branch and do nothing.
		if (toturialIndex == TUTORIAL.TUT_WELCOME)
		{
			TUT_DRAG_RIGHT();
		}
        else if (toturialIndex == TUTORIAL.TUT_SHOW_GOLD)
        {
			TUT_SHOW_POPULATION();
        }
        else if (toturialIndex == TUTORIAL.TUT_SHOW_POPULATION)
        {
            TUT_SHOW_RADAR();
        }
        else if (toturialIndex == TUTORIAL.TUT_SHOW_RADAR)
        {
			TUT_ADD_ARMY();
        }
        else if (toturialIndex == TUTORIAL.TUT_GAME_START)
        {
			TUT_GAME_GO();
        }
	}

    public void ShowMsg(string content, int height)
    {
        // The step's enum name, such as "TUT_WELCOME", is used as the localization term; height
        // sets the box's anchored y, -308 or 200 in this class.
        textContent.text = I2.Loc.LocalizationManager.GetTermTranslation(content);
		contentRect.anchoredPosition = new Vector2(contentRect.anchoredPosition.x, height);
        GameController.Sound.PlaySound("Sound/11_UI/Open", Vector3.zero);
    }

	void ShowGirl(bool isLeft, bool ifShouldShow)
	{
		characterRect.gameObject.SetActive(ifShouldShow);
		// Completes any running tween on the character first, so a leftover tween can't overwrite
		// the anchors and position set below.
		characterRect.DOKill(true);

		if (!ifShouldShow){
			return;
		}
		// Left places the character 125 units in from the bottom-left corner and mirrors it with x
		// scale -1; right uses the bottom-right corner at -125 with normal scale.
		if (isLeft)
		{
			characterRect.anchorMin = new Vector2(0, 0);
			characterRect.anchorMax = new Vector2(0, 0);
			characterRect.anchoredPosition = new Vector2(125,285);
			characterRect.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			characterRect.anchorMin = Vector2.right;
			characterRect.anchorMax = Vector2.right;
			characterRect.anchoredPosition = new Vector2(-125,285);
			characterRect.localScale = Vector3.one;
		}
	}

	void SetMaskClick()
    {
		// Tap mode: the mask takes clicks and raycast blocking is off, the setup used by the steps
		// that advance through OnTapMask.
		arrowMask.EnableRaycastBlock(false);
		arrowMask.EnableGraphicRaycaster(true);
		arrowMask.EnableMaskClick(true);
		arrowMask.gameObject.SetActive(true);
    }

	void SetArrowClick()
	{
		arrowMask.EnableRaycastBlock(true);
		arrowMask.EnableGraphicRaycaster(true);
		arrowMask.EnableMaskClick(false);
	}

    void EasyTouch_On_SwipeEnd(Gesture gesture)
    {
        // In TUT_DRAG_RIGHT only a swipe reported as Left advances, and in TUT_DRAG_LEFT only one
        // reported as Right; swipes in any other direction or step are ignored.
        if (toturialIndex == TUTORIAL.TUT_DRAG_RIGHT && gesture.swipe == EasyTouch.SwipeDirection.Left)
        {
            TUT_DRAG_LEFT();
        }
        else if (toturialIndex == TUTORIAL.TUT_DRAG_LEFT && gesture.swipe == EasyTouch.SwipeDirection.Right)
        {
            TUT_SHOW_GOLD();
        }
    }

    void BaseBody_OnTroopAdded(BaseBody body)
    {
        // Only troops with __direction equal to 1 count; each one advances one step, ADD_ARMY1 to
        // ADD_ARMY2 to ADD_ARMY3 to GAME_START.
        if(body.__direction == 1){
        if (toturialIndex == TUTORIAL.TUT_ADD_ARMY1)
        {
            TUT_ADD_ARMY2();
        }
        else if (toturialIndex == TUTORIAL.TUT_ADD_ARMY2)
        {
            TUT_ADD_ARMY3();
        }
        else if (toturialIndex == TUTORIAL.TUT_ADD_ARMY3)
        {
            TUT_GAME_START();
        }
    }
    }
}
