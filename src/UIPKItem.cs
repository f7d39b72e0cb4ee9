/*
 * Shows one LeanCloud feed record of another player's attack on this user, with the attacker's
 * level, name, avatar, medal and date, and the lost petrol and gold on tap. UpdateUI must run
 * first because it stores the record that OnTapLost and OnTapVS read. OnTapVS starts a coroutine
 * that looks up the attacker and stores them in NetdataManager.VSUser. It then saves "turnback" as
 * true on the record and only after that starts the VS game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LeanCloud;
using System.Threading.Tasks;

public class UIPKItem : MonoBehaviour {
	public Image imageAvatar;
	public Text textLevel;
	public Text textName;
	public Image imageMedal;
	public Text textMedal;
	public Text textTime;
	public GameObject vsObj;

	AVObject m_Data;
	// Use this for initialization
	void Start () {
		
	}

	public void UpdateUI(AVObject newsFeedObj)
	{
		m_Data = newsFeedObj;
		if (m_Data.ContainsKey ("fromUserLevel")) {
			textLevel.text = m_Data.Get<int> ("fromUserLevel").ToString ();
		}
		if (m_Data.ContainsKey ("fromUserName")) {
			textName.text = m_Data.Get<string> ("fromUserName");
		} else {
			textName.text = "Player";
		}
		if (m_Data.ContainsKey ("fromUserAvatar")) {
			var avatar = m_Data.Get<int> ("fromUserAvatar");
			imageAvatar.sprite = GameController.Asset.GetAvatarSmall (avatar);
		}
		if (m_Data.ContainsKey ("fromUserMedal")) {
			var medalIndex = m_Data.Get<int> ("fromUserMedal");
			textMedal.text = I2.Loc.LocalizationManager.GetTermTranslation("MEDAL"+medalIndex);
			imageMedal.sprite = GameController.Asset.GetMedal ((MEDAL)medalIndex);
		}

		// A record without the "turnback" key counts as already turned back, so the VS button
		// stays hidden.
		bool isTurnback = true;
		if (m_Data.ContainsKey ("turnback")) {
			isTurnback = m_Data.Get<bool>("turnback");
		}
		// CreatedAt.Value needs the record to have a creation time set.
		textTime.text = m_Data.CreatedAt.Value.ToShortDateString ();
	
		vsObj.SetActive(!isTurnback);
	}

	public void OnTapLost()
	{
		// Got Lost Resources
		int petrol = 0;
		int gold = 0;
		if (m_Data.ContainsKey ("content")) {
			var content =	m_Data.Get<string> ("content");
			// Content is expected as "petrol,gold". For example, "120,300" gives petrol 120 and
			// gold 300, and a record without "content" shows 0 and 0.
			var amounts = content.Split (new char[]{ ',' });
			petrol = int.Parse (amounts [0]);
			gold = int.Parse (amounts [1]);
		}
		var resources = new GameReward[]{
			new GameReward (RewardType.PETROL, null, petrol),
			new GameReward (RewardType.GOLD, null, gold)
		};
		OutGameUIManager.Instance.PopupRewardUI ("Lost", "Lost", resources, RewardPopup.REWARD_STATE.NOT_SHOW);
	}

	//Ask turn back
	public void OnTapVS()
	{
		StartCoroutine (DoVS (m_Data.Get<string> ("fromUserId")));
	}

	IEnumerator DoVS(string userId)
	{
		Util.Log ("Add DoVS : " + userId);

		// Query Target User
		Task<AVUser> userQuery = AVUser.Query.WhereEqualTo ("objectId", userId).FirstAsync();
		// Checks the task every 0.1 s from the coroutine, so the code after it runs in the
		// coroutine once the query has finished.
		while (userQuery.IsCompleted == false) {
			yield return new WaitForSeconds(0.1f);
		}
		if (userQuery.Exception != null) {
			// Any query exception logs each inner error and ends the coroutine without starting a
			// game.
			foreach (var e in userQuery.Exception.InnerExceptions)
			{
				var error = (AVException)e;
				Util.Log("Error message "+error.Message);
				Util.Log("Error code: " + error.Code);
				if(error.Code == AVException.ErrorCode.ObjectNotFound){
					// 不存在对象
					yield break;
				}
			}
			yield break;
		}
		// Query User Successfully.....
		AVUser user = userQuery.Result;

		NetdataManager.VSUser = new UserData (user);

		// Turn Back.....
		m_Data ["turnback"] = true;
		// Marks the record as turned back before playing, and a failed save ends the coroutine
		// with no game, although VSUser is already set.
		var task = m_Data.SaveAsync ();
		while (task.IsCompleted == false) {
			yield return new WaitForSeconds (0.1f);
		}
		if (task.Exception != null) {
			yield break;
		}

		GameController.Instance.PlayVSGame ();
		yield return null;
	}
}
