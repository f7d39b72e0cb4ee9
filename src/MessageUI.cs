/*
 * Shows the player's battle-result feed as a list of pooled rows, plus a summary of the player's
 * own totals. OnBringIn clears old rows and resets the built flag. Update then waits until
 * NetdataManager reports the feed as loaded and builds the rows once. OnDismiss sets the unread
 * count to zero, refreshes the top bar badge and returns the rows to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*
 * Class to display battle result as messages
 */
public class MessageUI : BaseUI {

    public GameObject pkItemPref;
    public GameObject emptyObj;
    public GameObject infoObj;
    public GridLayoutGroup vertLayout;
    public Image imageAvatar;
    public Text textWin;
    public Text textPetrolRobbed;
    public Text textGoldRobbed;

    /// <summary>
    /// Stays false until the rows are built; while false, Update keeps polling for feed data.
    /// </summary>
    private bool m_Inited;

    [SerializeField]
    private List<GameObject> dataObjList = new List<GameObject>();

    private void Start()
    {
        Vector2 size = vertLayout.cellSize;
        // Row width follows the canvas width less 180; for example, a 1080-wide canvas gives
        // 900-wide rows.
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
            if (NetdataManager.HasLoadedNewFeedData)
            {
                UpdateUI();
            }
        }
    }

    private void Init()
    {
        m_Inited = false;
       
    }

    public override void OnBringIn()
    {
        // Shows the empty notice at once when the feed holds nothing, before Update has built
        // anything.
        if (NetdataManager.newsfeedList.Count == 0)
        {
            emptyObj.SetActive(true);
            infoObj.SetActive(false);
        }
        ClearUI();
        this.gameObject.SetActive(true);
        transform.localPosition = Vector3.zero;
    }

    public override void OnDismiss()
    {
        // Opening and then closing the panel counts as reading the feed, so the unread badge drops
        // to 0.
        NetdataManager.NewFeedsCount = 0;
        OutGameUIManager.Instance.mainUI.topUI.UpdateMessageCount();
        ClearUI();
        this.gameObject.SetActive(false);
    }


    private void UpdateUI()
    {
        // With an empty feed, m_Inited stays false, so Update calls this again every frame until
        // entries arrive.
        if (NetdataManager.newsfeedList.Count == 0)
        {
            emptyObj.SetActive(true);
            infoObj.SetActive(false);
            return;
        }

        else
        {
            emptyObj.SetActive(false);
            infoObj.SetActive(true);
        }

        for (int i = 0; i < NetdataManager.newsfeedList.Count; i++)
        {
            GameObject itemObj = ObjectPoolManager.createPooled(pkItemPref);
            itemObj.transform.SetParent(vertLayout.transform);
            itemObj.transform.localScale = Vector3.one;
            // Copies the panel's world z onto the row so it sits at the panel's depth.
            Vector3 itemPos = itemObj.transform.position;
            itemPos.z = this.transform.position.z;
            itemObj.transform.position = itemPos;

            itemObj.GetComponent<UIPKItem>().UpdateUI(NetdataManager.newsfeedList[i]);
            dataObjList.Add(itemObj);
            // Even-indexed rows are white and odd ones light grey, which gives alternating
            // stripes.
            if (i % 2 == 0)
            {
                itemObj.GetComponent<Image>().color = Color.white;
            }
            else
            {
                itemObj.GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f, 1);
            }
        }

        m_Inited = true;

        imageAvatar.sprite = GameController.Asset.GetAvatarSmall(PlayData.Avatar);
        textWin.text = PlayData.TotalVSTimes.ToString();
        textGoldRobbed.text = PlayData.GoldRobed.ToString();
        textPetrolRobbed.text = PlayData.PetrolRobed.ToString();
    }
    

    /// <summary>
    /// Returns every row to the pool and resets m_Inited, so the next Update can rebuild the list.
    /// </summary>
    private void ClearUI()
    {
        for (int i = 0; i < dataObjList.Count; i++)
        {
            ObjectPoolManager.destroyPooled(dataObjList[i]);
        }
        dataObjList.Clear();
        m_Inited = false;
    }

    public void OnTapClose()
    {
        OutGameUIManager.Instance.GotoMainUI();
    }

    public void OnTapEmpty()
    {
        OutGameUIManager.Instance.GotoVSUI();
    }

}
