/*
 * Purchase popup that shows one featured pack loaded from Resources and scales its content in and
 * out. The buy button purchases the product whose IAP_ITEM index is the featured object's name. A
 * successful purchase dismisses the popup.
 */
using UnityEngine;
using DG.Tweening;

using System;

public class PopupIAPPack : BaseUI {
	public Transform contentTrans;

	GameObject featureObj;

	// Use this for initialization
	void Start () {
		
	}

    void OnEnable()
    {
        // Listens for purchase success only while enabled.
        IAPManager.OnPurchaseSuccess += IAPManager_OnPurchaseSuccess;
    }

    private void IAPManager_OnPurchaseSuccess(string obj)
    {
        OnDismiss();
    }

    void OnDisable()
    {
        IAPManager.OnPurchaseSuccess -= IAPManager_OnPurchaseSuccess;
    }

	public override void OnBringIn ()
	{
		gameObject.SetActive (true);
		Init ();
		// Content starts at zero scale and grows in after a 0.2 s delay.
		contentTrans.localScale = Vector3.zero;
		contentTrans.DOScale (Vector3.one, 0.5f).SetDelay(0.2f).SetEase(Ease.OutBack);
	}

	public override void OnDismiss ()
	{
		contentTrans.DOScale (Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete (()=>{
			OnDismissComplete();
		});
	}

	private void OnDismissComplete(){
		gameObject.SetActive (false);
		if (featureObj != null) {
			Destroy (featureObj);
			featureObj = null;
		}
	}

	public void Init(){
		// The existing feature is reused until OnDismissComplete destroys it, so each opening
		// after a full dismiss rebuilds it.
		if (featureObj != null) {
			return;
		}
		// "6_BIG" is shown once IAP_ITEM[5] is in the purchase list; otherwise "5_BIG" is shown.
		if (PlayData.IAPList.Contains (Constant.IAP_ITEM [5])) {
			featureObj =  Instantiate (Resources.Load ("IAP/6_BIG")) as GameObject;
		} else {
			featureObj = Instantiate (Resources.Load ("IAP/5_BIG")) as GameObject;	
		}
		// Keeps only the first character, so "5_BIG(Clone)" becomes "5". OnTapBuy parses this
		// value as the IAP_ITEM index.
		featureObj.gameObject.name = featureObj.gameObject.name.Substring (0, 1);
		featureObj.transform.SetParent (transform.Find ("Image - BG/Feature"));
		featureObj.transform.localScale = Vector3.one;
		// Fixed insets that place the feature inside its "Feature" parent.
		featureObj.GetComponent<RectTransform>().offsetMin = new Vector2(5, 232);
		featureObj.GetComponent<RectTransform>().offsetMax = new Vector2(5, -54);
	}

	public void OnTapBuy(){
		// The feature's name is its IAP_ITEM index.
		GameController.IAP.BuyProductID (Constant.IAP_ITEM [int.Parse (featureObj.name)]);
	}

	public void OnTapClose(){
		OnDismiss ();
	}
}
