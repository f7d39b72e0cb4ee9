/*
 * Chat panel shown by activating it at the local origin and hidden by deactivating it; closing
 * returns to the main UI.
 */
using UnityEngine;

public class ChatUI : BaseUI {

	void Start () {
	
	}

	void OnEnable() {
	}

	void OnDisable() {
	}

	public override void OnBringIn() {
		this.gameObject.SetActive (true);
		transform.localPosition = Vector3.zero;
	}

	public override void OnDismiss() {
		this.gameObject.SetActive (false);
	}



	void UpdateUI() {

	}

	public void OnTapClose() {
		OutGameUIManager.Instance.GotoMainUI ();
	}
}
