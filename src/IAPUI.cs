/*
 * Purchase screen that loads one featured offer panel from Resources when shown and places it
 * under the Feature child. It destroys the panel on dismiss, so the next showing chooses the panel
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPUI : BaseUI 
{
    GameObject featureObj;
	void Start () 
	{
 
	}

    void OnEnable()
    {
    }

    void IAPManager_OnPurchaseSuccess(string obj)
    {
    }

    void OnDisable()
    {
    }

    public override void OnBringIn()
    {
        this.gameObject.SetActive(true);

        this.Init();

        SoundManager.Instance.playSound(Resources.Load("Sound/11_UI/Open") as AudioClip);
    }

    public override void OnDismiss()
    {
        this.gameObject.SetActive(false);

        if (featureObj != null)
        {
            Destroy(featureObj);
            featureObj = null;
        }
    }

    void Init()
    {
        // Keeps a panel already built during this showing.
        if (featureObj != null)
        {
            return;
        }

        // Once the purchase at IAP_ITEM[5] is recorded, the 6_SML panel is loaded in place of
        // 5_SML.
        if (PlayData.IAPList.Contains(Constant.IAP_ITEM[5]))
        {
            featureObj = Instantiate(Resources.Load("IAP/6_SML")) as GameObject;
        }
        else
        {
            featureObj = Instantiate(Resources.Load("IAP/5_SML")) as GameObject;
        }

        // The clone name, such as 6_SML(Clone), is cut to its first character, 6. OnTapBuy parses
        // that character as the IAP_ITEM index to buy.
        featureObj.gameObject.name = featureObj.gameObject.name.Substring(0, 1);

        featureObj.transform.SetParent(this.transform.Find("Feature"));
        featureObj.transform.localScale = Vector3.one;
        featureObj.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 266f);
        featureObj.GetComponent<RectTransform>().offsetMax = new Vector2(0f, -116f);
    }

    public void OnTapBuy()
    {
        GameController.IAP.BuyProductID(Constant.IAP_ITEM[int.Parse(featureObj.name)]);
    }

    public void OnTapClose()
    {
        OutGameUIManager.Instance.GotoMainUI();
    }
}
