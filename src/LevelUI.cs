/*
 * Shows one chapter's level map. Each bring-in returns the old level nodes to the pool, spawns a
 * pooled node per slot in nodes from the chapter's level data, marks the last unlocked node with a
 * pulsing target and a bobbing arrow, and fills in the star total and three reward boxes. Update
 * eases bgRect toward targetX, which UpdateUI centres on the marked node and OnDrag shifts by
 * pointer movement, both kept within ±m_WidthLimit. Reward taps pick a popup state from saved
 * stars and claims, and the claim callbacks save the new count and grey the box. Init must set
 * chapterCode before OnBringIn.
 */
using DG.Tweening;
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelUI : BaseUI
{

    public GameObject[] nodePrefs;
    public LevelPopup levelPopup;
    public RectTransform[] nodes;
    public RectTransform bgRect;
    public Text textTitle;
    public Text textStarsTotal;
    public Text[] textBoxStars;
    public RectTransform arrowTrans;
    public RectTransform targetTrans;
    public Sprite spriteBoxReady;
    public Sprite spriteBoxNotReady;
    public RectTransform topRect;
    public RectTransform closeRect;
    public RectTransform rewardRect;

    /// <summary>
    /// Horizontal anchored position the background eases toward; it is written by UpdateUI and
    /// OnDrag and clamped to ±m_WidthLimit.
    /// </summary>
    [SerializeField] private float targetX;
    /// <summary>
    /// Half the scroll range; Start overwrites it from the canvas width.
    /// </summary>
    [SerializeField] private float m_WidthLimit = 200;
    /// <summary>
    /// Rest positions of the top bar, close button and reward panel, read once on the first
    /// UpdateUI so ShowUI's slide-in always ends at the layout position rather than an offset one.
    /// </summary>
    private Vector2 cachedTopAnchor = Vector2.zero;
    private Vector2 cachedCloseAnchor = Vector2.zero;
    private Vector2 cachedRewardAnchor = Vector2.zero;

    public string chapterCode;
    private bool CanMove = true;
    private bool CanDrag = true;
    private List<LevelNodeUI> nodesList = new List<LevelNodeUI>();

    private void Start()
    {
        // Half of how far 1904 exceeds the canvas width; for a 1280-wide canvas, (1904 - 1280) *
        // 0.5 = 312, so the map can scroll 312 units either way. A canvas at least 1904 wide gives
        // a limit of zero or less.
        m_WidthLimit = (1904f - OutGameUIManager.Instance.CanvasRect.sizeDelta.x) * 0.5f;
    }

    private void Update()
    {
        if (CanMove)
        {
            if (targetX != m_transform.position.x)
            {
                Vector2 pos = bgRect.anchoredPosition;
                // Covers 5% of the remaining gap each frame, so the motion slows as it nears
                // targetX and its speed depends on frame rate.
                pos.x = Mathf.Lerp(pos.x, targetX, 0.05f);
                bgRect.anchoredPosition = pos;
            }
            // Clamping here also catches any out-of-range targetX set elsewhere; the corrected
            // value is used by the next frame's lerp.
            if (targetX > m_WidthLimit)
            {
                targetX = m_WidthLimit;
            }
            else if (targetX < -m_WidthLimit)
            {
                targetX = -m_WidthLimit;
            }
        }
    }

    #region override
    public override void OnBringIn()
    {
        gameObject.SetActive(true);
        // Clearing before building keeps nodes from a previous chapter from piling up under the
        // slots.
        ClearUI();
        UpdateUI();
        ShowUI(true);
        SoundManager.Instance.playSound(Resources.Load("Sound/11_UI/Open") as AudioClip);
    }

    public override void OnDismiss(){
        ClearUI();
        gameObject.SetActive(false);
    }
    #endregion

    public void Init(string _chapterCode)
    {
        chapterCode = _chapterCode;
    }

    private void UpdateUI()
    {
        // A zero vector marks the cache as empty, so positions are captured only on the first
        // call, before ShowUI offsets them.
        if(cachedTopAnchor == Vector2.zero)
        {
            cachedTopAnchor = topRect.anchoredPosition;
            cachedCloseAnchor = closeRect.anchoredPosition;
            cachedRewardAnchor = rewardRect.anchoredPosition;
        }

        textTitle.text = LocalizationManager.GetTermTranslation(chapterCode);

        // Parked on the first slot so that, if every level is locked, the marker stays on level 1.
        targetTrans.SetParent(nodes [0]);

        for (int i = 0; i < nodes.Length; i++)
        {
            // Level numbers are 1-based while slots are 0-based, so slot i shows level i + 1.
            LevelData data = GameController.Data.GetLevelData (chapterCode, i + 1);
            // The prefab is picked by using the level's map icon enum value as an index into
            // nodePrefs.
            GameObject node = ObjectPoolManager.createPooled (nodePrefs [(int)data.mapIcon]);
            node.transform.SetParent(nodes[i].transform);
            node.transform.localPosition = Vector3.zero;
            node.transform.localScale = Vector3.one;
            // As first sibling the node draws beneath the slot's other children, such as the
            // target marker and arrow once they are parented there.
            node.transform.SetAsFirstSibling();
            node.GetComponent<LevelNodeUI>().UpdateUI(i + 1);
            data = null;
            nodesList.Add(node.GetComponent<LevelNodeUI>());

            // The marker is re-parented for every unlocked level, so it ends on the highest-index
            // unlocked slot; with levels 1 to 4 unlocked it sits on slot 3.
            if (!node.GetComponent<LevelNodeUI>().IsLocked())
            {
                targetTrans.SetParent(nodes [i]);
            }
        }

        // target effect
        targetTrans.DOKill(false);
        arrowTrans.DOKill(false);
        // The old loops were killed just above so these infinite yoyo tweens do not stack on
        // repeated bring-ins; position and scale are reset because a killed tween leaves them
        // mid-animation.
        targetTrans.anchoredPosition = Vector3.zero;
        targetTrans.localScale = Vector3.one;
        targetTrans
            .DOScale(0.75f, 0.75f)
            .SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.InOutCubic);
        // The arrow follows the marker's slot and bobs between 75 and 120 units above its centre.
        arrowTrans.SetParent(targetTrans.parent);
        arrowTrans.anchoredPosition = Vector2.up * 75f;
        arrowTrans
            .DOAnchorPos(arrowTrans.anchoredPosition + Vector2.up * 45f, 0.75f)
            .SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.InOutCubic);

        // get stars data
        int starsTotal = 0;
        // Sums saved stars over every level of the chapter; three stars per level gives the
        // maximum shown after the slash.
        for(int i=1; i<=Constant.MAX_CHAPTER_LEVELS; i++){
            starsTotal += GameController.Data.GetLevelStarCount(chapterCode, i);
        }

        textStarsTotal.text = string.Format ("{0}/{1}", starsTotal, Constant.MAX_CHAPTER_LEVELS * 3);
        // Hides any level detail popup left open from before.
        levelPopup.OnDismiss();

        int rewardsClaimed = GameController.Data.GetChapterReward(chapterCode);
        for (int i = 0; i < 3; i++)
        {            
            // Box i needs MAX_CHAPTER_LEVELS * (i + 1) stars; with 10 levels the thresholds are
            // 10, 20 and 30.
            textBoxStars [i].text = (Constant.MAX_CHAPTER_LEVELS * (i + 1)).ToString();
            // rewardsClaimed counts boxes already claimed, so box i is claimed when rewardsClaimed > i;
            // claimed boxes are grey, claimable ones white.
            if (rewardsClaimed > i)
            {
                textBoxStars[i].transform.parent.GetComponent<Image>().sprite = spriteBoxReady;
                textBoxStars[i].transform.parent.GetComponent<Image>().color = Color.grey;
            }
            else
            {
                // A box is claimable only when it is next in order; with 25 stars and one box
                // claimed, box 1 (20 stars) is ready but box 2 (30 stars) is not.
                if (starsTotal >= Constant.MAX_CHAPTER_LEVELS * (i + 1) && rewardsClaimed == i) {
                    textBoxStars [i].transform.parent.GetComponent<Image>().sprite = spriteBoxReady;
                    textBoxStars[i].transform.parent.GetComponent<Image>().color = Color.white;
                } else {
                    textBoxStars [i].transform.parent.GetComponent<Image>().sprite = spriteBoxNotReady;
                    textBoxStars[i].transform.parent.GetComponent<Image>().color = Color.grey;
                }
            }
        }

        // Scrolls the background the opposite way by half the marked slot's x, plus 20; a slot at
        // x = 400 gives -180 before clamping.
        targetX = (-(targetTrans.parent.rectTransform().anchoredPosition.x) * 0.5f) + 20f;
        if (targetX > m_WidthLimit)
        {
            targetX = m_WidthLimit;
        }
        else if (targetX < -m_WidthLimit)
        {
            targetX = -m_WidthLimit;
        }
    }

    private void ClearUI()
    {
        for (int i = 0; i < nodesList.Count; i++)
        {
            ObjectPoolManager.destroyPooled (nodesList[i].gameObject);
        }

        // Emptying the list keeps the next ClearUI from returning the same objects to the pool
        // twice.
        nodesList.Clear ();

        // Stopping the loops here leaves no tweens running on the marker and arrow while the
        // screen is hidden.
        targetTrans.DOKill(false);
        arrowTrans.DOKill(false);
    }

    #region button
    public void OnTapClose()
    {
        OutGameUIManager.Instance.GotoChapterUI ();
    }

    public void ShowLevelDetail(LevelNodeUI node)
    {
        // The popup is filled with the tapped node's data before it is shown.
        levelPopup.UpdateUI (node);
        levelPopup.OnBringIn ();
    }

    public void OnDrag(BaseEventData eventData)
    {
        if (!CanDrag)
        {
            return;
        }

        // Events that are not pointer events carry no delta and are ignored.
        PointerEventData pointer = eventData as PointerEventData;

        if (pointer == null)
        {
            return;
        }

        // Adjust the target X position , which lerps in update function
        targetX = targetX + pointer.delta.x;

        // Overshooting the limit snaps to 95% of it rather than to the limit itself; with a limit
        // of 312, 300 + 20 = 320 becomes 296.4.
        if (targetX > m_WidthLimit)
        {
            targetX = m_WidthLimit * 0.95f;
        }
        else if (targetX < -m_WidthLimit)
        {
            targetX = -m_WidthLimit * 0.95f;
        }
    }

    public void OnTapReward1()
    {
        // The claim count and stars are re-read from saved data at tap time rather than reused
        // from UpdateUI.
        int rewardsClaimed = GameController.Data.GetChapterReward(chapterCode);
        int starsTotal = 0;
        for (int i = 1; i <= Constant.MAX_CHAPTER_LEVELS; i++)
        {
            starsTotal += GameController.Data.GetLevelStarCount(chapterCode, i);
        }

        RewardPopup.REWARD_STATE state;
        // Box 1 has no earlier box, so a saved claim count of 1 or more marks it taken, and
        // otherwise only the star total decides.
        if (rewardsClaimed >= 1)
        {
            state = RewardPopup.REWARD_STATE.ALREADY_GET;
        }
        else
        {
            if (starsTotal >= Constant.MAX_CHAPTER_LEVELS)
            {
                state = RewardPopup.REWARD_STATE.READY;
            }
            else
            {
                state = RewardPopup.REWARD_STATE.NOT_READY;
            }
        }

        // The popup receives the state and OnGetReward1 as its callback; the reward payload comes
        // from the chapter list's entry for this chapter.
        OutGameUIManager.Instance.PopupRewardUI(LocalizationManager.GetTermTranslation("LOC_GET_REWARD"),
            string.Format(LocalizationManager.GetTermTranslation("REWARD_STAR"), Constant.MAX_CHAPTER_LEVELS),
            OutGameUIManager.Instance.chapterUI.GetChapterItemByCode(chapterCode).reward1,
            state,
            OnGetReward1
        );
    }

    public void OnTapReward2()
    {
        int rewardsClaimed = GameController.Data.GetChapterReward(chapterCode);
        int starsTotal = 0;
        for (int i = 1; i <= Constant.MAX_CHAPTER_LEVELS; i++)
        {
            starsTotal += GameController.Data.GetLevelStarCount(chapterCode, i);
        }

        RewardPopup.REWARD_STATE state;
        if (rewardsClaimed >= 2)
        {
            state = RewardPopup.REWARD_STATE.ALREADY_GET;
        }
        else
        {
            // Box 2 also needs box 1 claimed first, matching the order UpdateUI shows.
            if (starsTotal >= Constant.MAX_CHAPTER_LEVELS * 2 && rewardsClaimed == 1)
            {
                state = RewardPopup.REWARD_STATE.READY;
            }
            else
            {
                state = RewardPopup.REWARD_STATE.NOT_READY;
            }
        }
        OutGameUIManager.Instance.PopupRewardUI(LocalizationManager.GetTermTranslation("LOC_GET_REWARD"),
            string.Format(LocalizationManager.GetTermTranslation("REWARD_STAR"), Constant.MAX_CHAPTER_LEVELS * 2),
            OutGameUIManager.Instance.chapterUI.GetChapterItemByCode(chapterCode).reward2,
            state,
            OnGetReward2
        );
    }

    public void OnTapReward3()
    {
        int rewardsClaimed = GameController.Data.GetChapterReward(chapterCode);
        int starsTotal = 0;
        for (int i = 1; i <= Constant.MAX_CHAPTER_LEVELS; i++)
        {
            starsTotal += GameController.Data.GetLevelStarCount(chapterCode, i);
        }

        RewardPopup.REWARD_STATE state;
        if (rewardsClaimed >= 3)
        {
            state = RewardPopup.REWARD_STATE.ALREADY_GET;
        }
        else
        {
            // Box 3 likewise needs exactly two earlier claims.
            if (starsTotal >= Constant.MAX_CHAPTER_LEVELS * 3 && rewardsClaimed == 2)
            {
                state = RewardPopup.REWARD_STATE.READY;
            }
            else
            {
                state = RewardPopup.REWARD_STATE.NOT_READY;
            }
        }
        OutGameUIManager.Instance.PopupRewardUI(LocalizationManager.GetTermTranslation("LOC_GET_REWARD"),
            string.Format(LocalizationManager.GetTermTranslation("REWARD_STAR"), Constant.MAX_CHAPTER_LEVELS * 3),
            OutGameUIManager.Instance.chapterUI.GetChapterItemByCode(chapterCode).reward3,
            state,
            OnGetReward3
        );
    }

    void OnGetReward1() {
        // Stores a claim count of 1, then greys the box to match UpdateUI's look for claimed boxes
        // without rebuilding the map.
        GameController.Data.SetChapterReward(chapterCode, 1);
        textBoxStars[0].transform.parent.GetComponent<Image>().sprite = spriteBoxReady;
        textBoxStars[0].transform.parent.GetComponent<Image>().color = Color.grey;
}

    void OnGetReward2()
    {
        // Same as OnGetReward1, with a count of 2 for the second box.
        GameController.Data.SetChapterReward(chapterCode, 2);
        textBoxStars[1].transform.parent.GetComponent<Image>().sprite = spriteBoxReady;
        textBoxStars[1].transform.parent.GetComponent<Image>().color = Color.grey;
    }

    void OnGetReward3()
    {
        GameController.Data.SetChapterReward(chapterCode, 3);
        textBoxStars[2].transform.parent.GetComponent<Image>().sprite = spriteBoxReady;
        textBoxStars[2].transform.parent.GetComponent<Image>().color = Color.grey;
    }
    #endregion

    /// <summary>
    /// With true, the top bars jump 80 units up and the reward panel 100 down, then slide back to
    /// their cached positions over half a second; with false they start at the cached positions and
    /// slide out the same distances.
    /// </summary>
    private void ShowUI(bool ifShouldShow)
    {
        if (ifShouldShow)
        {
            topRect.anchoredPosition = cachedTopAnchor + Vector2.up * 80f;
            closeRect.anchoredPosition = cachedCloseAnchor + Vector2.up * 80f;
            rewardRect.anchoredPosition = cachedRewardAnchor - Vector2.up * 100f;

            topRect.DOAnchorPos(cachedTopAnchor, 0.5f);
            closeRect.DOAnchorPos(cachedCloseAnchor, 0.5f);
            rewardRect.DOAnchorPos(cachedRewardAnchor, 0.5f);
        }
        else
        {
            topRect.anchoredPosition = cachedTopAnchor;
            closeRect.anchoredPosition = cachedCloseAnchor;
            rewardRect.anchoredPosition = cachedRewardAnchor;

            topRect.DOAnchorPos(cachedTopAnchor + Vector2.up * 80f, 0.5f);
            closeRect.DOAnchorPos(cachedCloseAnchor + Vector2.up * 80f, 0.5f);
            rewardRect.DOAnchorPos(cachedRewardAnchor - Vector2.up * 100f, 0.5f);
        }
    }

    public void BlockDrag(bool ifShouldBlock)
    {
        // Sets the drag gate directly; while it is false OnDrag ignores input, but the background
        // still eases toward its last target.
        CanDrag = !ifShouldBlock;
    }

    /// <summary>
    /// Blocks dragging for time seconds. Each call starts its own coroutine, so with overlapping
    /// calls the first timer to finish re-enables dragging.
    /// </summary>
    private void BlockDrag(float time)
    {
        CanDrag = false;
        StartCoroutine(UnlockDrag(time));
    }

    private IEnumerator UnlockDrag(float time)
    {
        yield return new WaitForSeconds(time);
        CanDrag = true;
    }
}
