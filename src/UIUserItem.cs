/*
 * Fills one leaderboard row with rank, level, name, avatar and medal for a user. UpdateUserUI
 * stores the user data, and UpdateRankUI reads that stored data, so it must be called afterwards.
 * The rank index is one-based: positions 1 to 3 get badge sprites taken from rankUI, and any other
 * index shows its number as text.
 */
using UnityEngine;
using UnityEngine.UI;
using LeanCloud;

public class UIUserItem : MonoBehaviour {
	public Image imageRank;
	public Image imageAvatar;
	public Text textRank;
	public Text textLevel;
	public Text textName;
	public Image imageMedal;
	public Text textMedal;
	public Image imageRankVal;
	public Text textRankVal;

	UserData m_Data;

	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// Picks the icon and value for the ranking type. A type not listed leaves both unchanged, and
	/// SetNativeSize then resizes the image to the chosen sprite.
	/// </summary>
	public void UpdateRankUI(RankUI.RANK_TYPE type){
		if (type == RankUI.RANK_TYPE.LEVEL) {
			imageRankVal.sprite = GameController.Asset.spriteLv;
			textRankVal.text = m_Data.level.ToString ();
		} else if (type == RankUI.RANK_TYPE.ROB) {
			imageRankVal.sprite = GameController.Asset.spriteRobGold;
			textRankVal.text = m_Data.goldRobbed.ToString ();
		} else if (type == RankUI.RANK_TYPE.WIN) {
			imageRankVal.sprite = GameController.Asset.spriteVS;
			textRankVal.text = m_Data.winTimes.ToString ();
		}
		imageRankVal.SetNativeSize ();
	}

	public void UpdateUserUI(int index,UserData userData)
	{
		if (index == 1) {
			textRank.enabled = false;
			imageRank.enabled = true;
			imageRank.sprite = OutGameUIManager.Instance.rankUI.imageRank1;
		}else if (index == 2) {
			textRank.enabled = false;
			imageRank.enabled = true;
			imageRank.sprite = OutGameUIManager.Instance.rankUI.imageRank2;
		}else if (index == 3) {
			textRank.enabled = false;
			imageRank.enabled = true;
			imageRank.sprite = OutGameUIManager.Instance.rankUI.imageRank3;
		}else{
			textRank.enabled = true;
			imageRank.enabled = false;
			textRank.text = index.ToString ();
		}
		UpdateUserUI (userData);
	}

	public void UpdateUserUI(UserData userData)
	{
		m_Data = userData;
		textLevel.text = userData.level.ToString ();
		// Only an exactly empty nickname is replaced by "Player".
		if (userData.nickName == string.Empty) {
			textName.text = "Player";
		} else {
			textName.text = userData.nickName;
		}
		imageAvatar.sprite = GameController.Asset.GetAvatarSmall (userData.avatar);
		// The term key joins "MEDAL" with the enum's integer value, for example "MEDAL2".
		textMedal.text = I2.Loc.LocalizationManager.GetTermTranslation("MEDAL"+(int)userData.medal);
		imageMedal.sprite = GameController.Asset.GetMedal (userData.medal);
	}
		

	public void OnTapButton()
	{
	}
}
