/*
 * Chapter selection screen with three tabs: two chapter panels holding ChapterItemUI entries and a
 * versus panel driven by VSModeUI. Showing the screen refreshes the count badges on the tabs and
 * then opens the first chapter tab. OnBringInVS skips the badge refresh and opens the versus tab
 * directly. Each tab handler activates one panel and swaps the active and inactive tab sprites.
 * The chapter tabs also refresh their visible items and point the scroll view at that panel.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class ChapterUI : BaseUI 
{
    public GameObject chap1Obj;
    public GameObject chap2Obj;
    public GameObject chapVSObj;

    public GameObject chap1CountObj;
    public GameObject chap2CountObj;
    public GameObject vsCountObj;

    public Image imageTab1;
    public Image imageTab2;
    public Image imageTab3;

    public ChapterItemUI[] chapterItems;
    public VSModeUI vsMode;
    public ScrollRect scrollRect;

	void Start () 
	{
	}

	public override void OnBringIn()
	{
        this.gameObject.SetActive(true);

        this.UpdateTabsUI();

        this.OnTapTab1();

        SoundManager.Instance.playSound(Resources.Load("Sound/11_UI/Open") as AudioClip);
	}

    public void OnBringInVS()
    {
        this.gameObject.SetActive(true);

        this.OnTapTab3();

        SoundManager.Instance.playSound(Resources.Load("Sound/11_UI/Open") as AudioClip);
    }
	
	public override void OnDismiss()
	{
        this.gameObject.SetActive(false);
	}

    public void OnTapClose()
    {
        OutGameUIManager.Instance.GotoMainUI();
    }

    public void UpdateTabsUI()
    {
        // The true argument includes items under inactive objects, so the count is right even for
        // a panel that is currently hidden.
        ChapterItemUI[] itemList1 = this.chap1Obj.GetComponentsInChildren<ChapterItemUI>(true);

        int countItem1 = 0;

        for (int i = 0; i < itemList1.Length; i++)
        {
            if (itemList1[i].IsAvailable())
            {
                countItem1++;
            }
        }

        ChapterItemUI[] itemList2 = this.chap2Obj.GetComponentsInChildren<ChapterItemUI>(true);
        
        int countItem2 = 0;

        for (int i = 0; i < itemList2.Length; i++)
        {
            if (itemList2[i].IsAvailable())
            {
                countItem2++;
            }
        }

        // A badge appears only when at least one item reports itself available, and it shows that
        // count.
        if (countItem1 > 0)
        {
            this.chap1CountObj.SetActive(true);
            this.chap1CountObj.GetComponentInChildren<Text>().text = countItem1.ToString();
        }
        else
        {
            this.chap1CountObj.SetActive(false);
        }

        if (countItem2 > 0)
        {
            this.chap2CountObj.SetActive(true);
            this.chap2CountObj.GetComponentInChildren<Text>().text = countItem2.ToString();
        }
        else
        {
            this.chap2CountObj.SetActive(false);
        }

        // Remaining versus plays for today; for example, a limit of 5 with 2 already played shows
        // 3. The badge also needs player level 3 or higher.
        int vsPlaysLeft = Constant.MAX_VS_TODAY - PlayData.TodayVSTimes;
        if (vsPlaysLeft > 0 && PlayData.Level >= 3)
        {
            this.vsCountObj.SetActive(true);
            this.vsCountObj.GetComponentInChildren<Text>().text = vsPlaysLeft.ToString();
        }
        else
        {
            this.vsCountObj.SetActive(false);
        }
    }

    public void OnTapTab1()
    {
        this.chap1Obj.SetActive(true);
        this.chap2Obj.SetActive(false);
        this.chapVSObj.SetActive(false);

        this.imageTab1.sprite = GameController.Asset.Tab_Active;
        this.imageTab2.sprite = GameController.Asset.Tab_InActive;
        this.imageTab3.sprite = GameController.Asset.Tab_InActive;

        // Runs after the panel is activated, so the default search, which skips inactive objects,
        // finds the items now shown.
        ChapterItemUI[] items = this.chap1Obj.GetComponentsInChildren<ChapterItemUI>();
        foreach (var item in items)
        {
            item.UpdateUI();
        }

        this.scrollRect.content = this.chap1Obj.GetComponent<RectTransform>();
    }

    public void OnTapTab2()
    {
        this.chap1Obj.SetActive(false);
        this.chap2Obj.SetActive(true);
        this.chapVSObj.SetActive(false);

        this.imageTab1.sprite = GameController.Asset.Tab_InActive;
        this.imageTab2.sprite = GameController.Asset.Tab_Active;
        this.imageTab3.sprite = GameController.Asset.Tab_InActive;

        ChapterItemUI[] items = this.chap2Obj.GetComponentsInChildren<ChapterItemUI>();
        foreach (var item in items)
        {
            item.UpdateUI();
        }

        this.scrollRect.content = this.chap2Obj.GetComponent<RectTransform>();
    }

    public void OnTapTab3()
    {
        this.chap1Obj.SetActive(false);
        this.chap2Obj.SetActive(false);
        this.chapVSObj.SetActive(true);

        this.imageTab1.sprite = GameController.Asset.Tab_InActive;
        this.imageTab2.sprite = GameController.Asset.Tab_InActive;
        this.imageTab3.sprite = GameController.Asset.Tab_Active;
         
        // The versus tab does not change scrollRect.content and leaves refreshing its panel to
        // VSModeUI.
        this.vsMode.OnBringIn();
    }

    public ChapterItemUI GetChapterItemByCode(string chapterCode)
    {
        // Linear search over the inspector array: the first item with an equal code wins, and null
        // is returned when none matches.
        for (int i = 0; i < this.chapterItems.Length; i++ )
        {
            if (chapterCode == this.chapterItems[i].chapterCode)
            {
                return this.chapterItems[i];
            }
        }
        return null;
    }
}
