/*
 * Renders one day cell of a daily login reward strip: the day label, claimed or unclaimed tinting,
 * a done mark, a spinning highlight and the reward amount. UpdateUI takes a zero-based day index
 * and compares it with PlayData.LoginDays, the number of days claimed. For example, with LoginDays
 * 3, days 0 and 1 are white with the done mark, day 2 is white and highlighted without the mark,
 * and day 3 onward is grey.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UILoginItem : MonoBehaviour {
	public Text textTitle;
	public Text textCount;
	public Image imageIcon;
	public Image imageDone;
	public RewardType rewardType;
	public string rewardAmount;
	public Transform imageGuang;
	// Use this for initialization
	void Start () {
		
	}

	public void UpdateUI(int index){
		// Show Day
		textTitle.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation ("LOC_DAY"), (index + 1));
		// Already Received
		if (index < PlayData.LoginDays) {
			// Whitens every child Image, including the icon and done mark, before the lines below
			// adjust the done mark.
			var imageList = GetComponentsInChildren<Image> ();
			foreach (var im in imageList) {
				im.color = Color.white;
			}
			textCount.color = new Color (200f / 255f, 200f / 255f, 200f / 255f, 1f);

			// The latest claimed day shows the highlight instead of the done mark.
			if(index == (PlayData.LoginDays - 1)){
				imageDone.enabled = false;
			} else {
				imageDone.enabled = true;
				imageDone.color = Color.white;
			}
			imageIcon.color = Color.white;
		} else {
			// Greys every child Image first, and then the icon gets a lighter grey than the rest.
			var imageList = GetComponentsInChildren<Image> ();
			foreach (var im in imageList) {
				im.color = Color.grey;
			}
			imageDone.enabled = false;
			imageIcon.color = new Color (200f / 255f, 200f / 255f, 200f / 255f, 1f);
		}
		if (index == (PlayData.LoginDays - 1)) {
			imageGuang.gameObject.SetActive (true);
			// Turns the highlight 360 degrees every 7 seconds at constant speed, and -1 repeats it
			// forever.
			imageGuang.DORotate (-Vector3.forward * 360f,7f,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1,LoopType.Restart);
		}else{
			imageGuang.gameObject.SetActive (false);
		}
		// The listed types all show "+amount", and any other type leaves textCount as it was.
		if (rewardType == RewardType.GOLD) {
			textCount.text = "+" + rewardAmount;
		} else if (rewardType == RewardType.GEMS) {
			textCount.text = "+" + rewardAmount;
		} else if (rewardType == RewardType.EXP) {
			textCount.text = "+" + rewardAmount;
		} else if (rewardType == RewardType.ARMY_E) {
			textCount.text = "+" + rewardAmount;
		} else if (rewardType == RewardType.ARMY_T) {
			textCount.text = "+" + rewardAmount;
		} else if (rewardType == RewardType.LEADERSHIP) {
			textCount.text = "+" + rewardAmount;
		} else if (rewardType == RewardType.ITEM) {
			textCount.text = "+" + rewardAmount;
		}
	}
}
