/*
 * Shows three leaderboards, by level, gold robbed and versus wins, as pooled rows plus a row for
 * the player. Tab handlers call Init with a rank type. Init shows the loading indicator, clears
 * old rows and asks NetdataManager for that ranking unless it is already loaded. Update then polls
 * each frame until the current type's ranking is loaded, converts its AVUser entries to UserData
 * and builds the rows once. Opening the panel always selects the level tab, and closing it returns
 * the rows to the pool.
 */
using LeanCloud;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*
 * Class to display rankings into panels
 */
public class RankUI : BaseUI
{
    /// <summary>
    /// NONE is rankType's starting value, so the first tab ever chosen always counts as a change of
    /// type.
    /// </summary>
    public enum RANK_TYPE
    {
        NONE,
        LEVEL,
        ROB,
        WIN
    }

    public Transform loadingTrans;
    public GameObject rankItemPref;
    public GridLayoutGroup vertLayout;
    public Image imageAvatar;
    public Image imageMedal;
    public Image imageRank;
    public Text textName;
    public Text textMedal;
    public Text textRankVal;
    public Text textLevel;
    public Sprite imageRank1;
    public Sprite imageRank2;
    public Sprite imageRank3;
    public Image[] imageTabs;

    /// <summary>
    /// True once rows for the current type are built. Init and ClearUI reset it, so Update polls
    /// again.
    /// </summary>
    private bool m_Inited;
    private RANK_TYPE rankType;

    /// <summary>
    /// Holds one UserData per ranked user, in ranking order. It has entries only between a load and
    /// the next ClearUI.
    /// </summary>
    [SerializeField]
    private List<UserData> dataList = new List<UserData>();

    /// <summary>
    /// Holds the rows built from dataList, index for index. ClearUI relies on both lists having the
    /// same length.
    /// </summary>
    [SerializeField]
    private List<GameObject> dataObjList = new List<GameObject>();

    private void Start()
    {
        Vector2 size = vertLayout.cellSize;
        size.x = OutGameUIManager.Instance.CanvasRect.sizeDelta.x - 180;
        vertLayout.cellSize = size;
    }

    private void OnEnable() { }

    private void OnDisable() { }

    private void Update()
    {
        if (m_Inited)
        {
            return;
        }
        else
        {
            if (rankType == RANK_TYPE.LEVEL)
            {
                if (NetdataManager.HasLoadedLevelRankData)
                {
                    // An empty dataList means the rows still need building. UpdateUI runs right
                    // after the list is filled, so this happens once per load.
                    if (dataList.Count == 0)
                    {
                        foreach (AVUser user in NetdataManager.levelRankList)
                        {
                            UserData data = new UserData(user);
                            dataList.Add(data);
                        }
                        UpdateUI();
                    }
                }
            }
            else if (rankType == RANK_TYPE.ROB)
            {
                if (NetdataManager.HasLoadedRobRankData)
                {
                    if (dataList.Count == 0)
                    {
                        foreach (AVUser user in NetdataManager.robRankList)
                        {
                            UserData data = new UserData(user);
                            dataList.Add(data);
                        }
                        UpdateUI();
                    }
                }
            }
            else if (rankType == RANK_TYPE.WIN)
            {
                if (NetdataManager.HasLoadedVSRankData)
                {
                    if (dataList.Count == 0)
                    {
                        foreach (AVUser user in NetdataManager.winRankList)
                        {
                            UserData data = new UserData(user);
                            dataList.Add(data);
                        }
                        UpdateUI();
                    }
                }
            }
        }
    }

    private void Init(RANK_TYPE newType)
    {
        m_Inited = false;

        // Picking the same type keeps the existing rows. After OnDismiss has cleared them,
        // reopening on the level tab takes this path, and Update rebuilds from the already loaded
        // ranking.
        if (newType == rankType)
        {
            OutGameUIManager.Instance.rankUI.loadingTrans.gameObject.SetActive(false);
        }
        else
        {
            // A new type clears the old rows and fetches the ranking only if it is not loaded yet;
            // a loaded ranking is reused as it is.
            OutGameUIManager.Instance.rankUI.loadingTrans.gameObject.SetActive(true);
            ClearUI();
            if (newType == RANK_TYPE.LEVEL)
            {
                if (!NetdataManager.HasLoadedLevelRankData)
                {
                    GameController.NetData.GetLevelRank();
                }
            }
            else if (newType == RANK_TYPE.ROB)
            {
                if (!NetdataManager.HasLoadedRobRankData)
                {
                    GameController.NetData.GetRobRank();
                }
            }
            else if (newType == RANK_TYPE.WIN)
            {
                if (!NetdataManager.HasLoadedVSRankData)
                {
                    GameController.NetData.GetWinRank();
                }
            }
        }
        // rankType is set after the comparison above and before UpdateMeUI, which chooses the
        // player's shown value from it.
        rankType = newType;
        UpdateMeUI();
    }

    public override void OnBringIn()
    {
        this.gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
        // Opening the panel always starts on the level ranking.
        OnTapLevelRank();
    }

    public override void OnDismiss()
    {
        ClearUI();
        this.gameObject.SetActive(false);
    }

    private void UpdateUI()
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            GameObject itemObj = ObjectPoolManager.createPooled(rankItemPref);
            itemObj.transform.SetParent(vertLayout.transform);
            // A pooled row keeps its old place among the rows, so it is moved to the end.
            itemObj.transform.SetAsLastSibling();
            itemObj.transform.localScale = Vector3.one;
            Vector3 itemPos = itemObj.transform.position;
            itemPos.z = this.transform.position.z;
            itemObj.transform.position = itemPos;

            // Ranks start at 1, so the first entry in the list is shown as rank 1.
            itemObj.GetComponent<UIUserItem>().UpdateUserUI(i + 1, dataList[i]);
            itemObj.GetComponent<UIUserItem>().UpdateRankUI(rankType);
            dataObjList.Add(itemObj);
            if (i % 2 == 0)
            {
                itemObj.GetComponent<Image>().color = Color.white;
            }
            else
            {
                itemObj.GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f, 1);
            }
        }

        // The loading indicator is hidden only here, once rows exist, or in Init when the type is
        // unchanged.
        OutGameUIManager.Instance.rankUI.loadingTrans.gameObject.SetActive(false);
        m_Inited = true;
    }

    private void UpdateMeUI()
    {
        textName.text = PlayData.NickName;
        imageAvatar.sprite = GameController.Asset.GetAvatarSmall(PlayData.Avatar);
        imageMedal.sprite = GameController.Asset.GetMedal(PlayData.Medal);
        textLevel.text = PlayData.Level.ToString();
        textMedal.text = I2.Loc.LocalizationManager.GetTermTranslation("MEDAL" + (int)PlayData.Medal);

        // The player's own row shows level, gold robbed or versus wins to match the current tab,
        // with the matching icon.
        if (rankType == RANK_TYPE.LEVEL)
        {
            imageRank.sprite = GameController.Asset.spriteLv;
            textRankVal.text = PlayData.Level.ToString();
        }
        else if (rankType == RANK_TYPE.ROB)
        {
            imageRank.sprite = GameController.Asset.spriteRobGold;
            textRankVal.text = PlayData.GoldRobed.ToString();
        }
        else if (rankType == RANK_TYPE.WIN)
        {
            imageRank.sprite = GameController.Asset.spriteVS;
            textRankVal.text = PlayData.VSWinTimes.ToString();
        }

        // SetNativeSize resizes the image to the new sprite's pixel size, so each icon keeps its
        // own dimensions.
        imageRank.SetNativeSize();
    }

    private void ClearUI()
    {
        // Counts through dataList but destroys rows from dataObjList. The counts match because
        // UpdateUI makes exactly one row per data entry.
        for (int i = 0; i < dataList.Count; i++)
        {
            ObjectPoolManager.destroyPooled(dataObjList[i]);
        }
        dataObjList.Clear();
        dataList.Clear();
        m_Inited = false;
    }

    public void OnTapRobGoldRank()
    {
        Init(RANK_TYPE.ROB);

        // Tab 1 is the rob tab and gets the active sprite; the level tab is 0 and the win tab is
        // 2.
        for (int i = 0; i < imageTabs.Length; i++)
        {
            if (i == 1)
            {
                imageTabs[i].sprite = GameController.Asset.Tab_Active;
            }
            else
            {
                imageTabs[i].sprite = GameController.Asset.Tab_InActive;
            }
        }
    }

    public void OnTapLevelRank()
    {
        Init(RANK_TYPE.LEVEL);

        for (int i = 0; i < imageTabs.Length; i++)
        {
            if (i == 0)
            {
                imageTabs[i].sprite = GameController.Asset.Tab_Active;
            }
            else
            {
                imageTabs[i].sprite = GameController.Asset.Tab_InActive;
            }
        }
    }


    public void OnTapWinRank()
    {
        Init(RANK_TYPE.WIN);

        for (int i = 0; i < imageTabs.Length; i++)
        {
            if (i == 2)
            {
                imageTabs[i].sprite = GameController.Asset.Tab_Active;
            }
            else
            {
                imageTabs[i].sprite = GameController.Asset.Tab_InActive;
            }
        }
    }


    public void OnTapClose()
    {
        OutGameUIManager.Instance.GotoMainUI();
    }
}
