/*
 * Collects the player's nickname and avatar. The avatar buttons grey out all but the selected one.
 * OnTapInputDone stores the nickname once it has at least 2 characters. OnTapDone checks the
 * length again, stores the avatar, refreshes the top bar, returns to the main UI and raises
 * OnNameUpdated.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NameUI : BaseUI {

	public Text textInputInfo;
	public GameObject inputObj;
	public Button[] avatarButtons;

	private int m_AvatarSelected;

	// Use this for initialization
	void Start () {
		// Avatar index 0 is selected by default.
		UpdateAvatars (0);
	}

	/// <summary>
	/// Static: subscribers stay attached across instances until they remove themselves.
	/// </summary>
	public static event System.Action OnNameUpdated;

	public override void OnBringIn ()
	{
		gameObject.SetActive (true);
	}

	public override void OnDismiss ()
	{
		gameObject.SetActive (false);
	}

	public void OnTapInputDone(){
		// Fewer than 2 characters shakes the hint and saves nothing.
		if (inputObj.GetComponent<InputField> ().text.Length < 2) {
			textInputInfo.transform.DOShakeScale (1f, 0.3f, 10, 90);
		}
		else{
			PlayData.NickName = inputObj.GetComponent<InputField>().text;
		}
	}

	private void OnInputNameEnd(string result){
		// Only shakes the hint; nothing is stored here.
		if (result.Length < 2) {
			textInputInfo.transform.DOShakeScale (1f, 0.3f, 10, 90);
			return;
		}
	}

	public void OnTapDone(){
        
        if (inputObj.GetComponent<InputField>().text.Length < 2)
        {
            textInputInfo.transform.DOShakeScale (1f, 0.3f, 10, 90);
        }
        else{

            // Only the avatar is stored here; PlayData.NickName is written only by OnTapInputDone.
            PlayData.Avatar = m_AvatarSelected;
            OutGameUIManager.Instance.mainUI.topUI.UpdateName();
            OnDismiss();
            OutGameUIManager.Instance.GotoMainUI();
            // Raising an event with no subscribers would throw, hence the null check.
            if (OnNameUpdated != null) OnNameUpdated();
        }

	}

	public void OnTapAvatar1(){
		UpdateAvatars (0);
	}

	public void OnTapAvatar2(){
		UpdateAvatars (1);
	}

	public void OnTapAvatar3(){
		UpdateAvatars (2);
	}

	public void OnTapAvatar4(){
		UpdateAvatars (3);
	}

	public void OnTapAvatar5(){
		UpdateAvatars (4);
	}

	public void OnTapAvatar6(){
		UpdateAvatars (5);
	}

	/// <summary>
	/// The index follows the order of avatarButtons; the tap handlers pass 0 to 5.
	/// </summary>
	private void UpdateAvatars(int index){
		for (int i = 0; i < avatarButtons.Length; i++) {
			Color c = Color.grey;
			if (index == i) {
				c = Color.white;
			}
			foreach(var image in avatarButtons[i].GetComponentsInChildren<Image>()){
				image.color = c;
			}
		}
		m_AvatarSelected = index;
	}
}
