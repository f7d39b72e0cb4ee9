/*
 * Draws one level node on the chapter map: its lock look, the grey or white "Path" sibling, earned
 * stars, and localized title. Tapping opens the level detail panel. The chapter comes from
 * OutGameUIManager.Instance.levelUI.chapterCode. IsLocked reads the lock state back from whether
 * the Button is enabled, so UpdateUI must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class LevelNodeUI : MonoBehaviour {

	public int levelIndex;

	public Image[] imageStars;
	public Text textTitle;

	// Use this for initialization
	void Start () {
		
	}

	//init
	public void UpdateUI(int index){
		levelIndex = index;
		bool isLocked = GameController.Data.IsLevelLocked (OutGameUIManager.Instance.levelUI.chapterCode, levelIndex);
		// Level 1 always gets the unlocked look, even when the save data marks it locked.
		if (levelIndex > 1 && isLocked != false) {
			foreach (var image in GetComponentsInChildren<Image> ()) {
				image.color = Color.grey;
			}
			GetComponent<Button> ().enabled = false;
			for (int i = 0; i < imageStars.Length; i++) {
				imageStars [i].enabled = false;
			}

			// The path segment sits beside the node under the same parent and takes the node's
			// colour.
			var pathTrans = transform.parent.FindChild ("Path");
			if (pathTrans != null) {
				pathTrans.GetComponent<Image> ().color = Color.grey;
			}
		}
		else{
			foreach (var image in GetComponentsInChildren<Image> ()) {
				image.color = Color.white;
			}
			for (int i = 0; i < imageStars.Length; i++) {
				imageStars [i].enabled = true;
			}
			GetComponent<Button> ().enabled = true;

			var pathTrans = transform.parent.FindChild ("Path");
			if (pathTrans != null) {
				pathTrans.GetComponent<Image> ().color = Color.white;
			}
		}

		{
			int starCollected = 0;
			// Locked levels show zero stars, and that includes a locked level 1 with the unlocked
			// look.
			if (!isLocked) {
				var data = GameController.Data.GetLevelSaveDataArr (OutGameUIManager.Instance.levelUI.chapterCode, levelIndex);
				// Each true entry is one star. For example, {true,false,true} gives 2, so the
				// first two images show the star sprite.
				foreach (var value in data) {
					if (value == true)
						starCollected++;
				}
			}
			// Nodes that are inactive in the hierarchy keep their previous star sprites.
			if (gameObject.activeInHierarchy) {
				for (int i = 0; i < imageStars.Length; i++) {
					if (starCollected >= (i + 1)) {
						imageStars [i].sprite = GameController.Asset.spriteStar;
					}
					else {
						imageStars [i].sprite = GameController.Asset.spriteNoStar;
					}
				}
			}
			textTitle.text = string.Format(LocalizationManager.GetTermTranslation("LEVEL_GAME"), index);
			// The title background is grey whatever the lock state.
			textTitle.transform.parent.GetComponent<Image>().color = Color.gray;
		}
	}

	public void OnTapButton(){
		OutGameUIManager.Instance.levelUI.ShowLevelDetail (this);
	}

	public bool IsLocked(){
		return !GetComponent<Button> ().enabled;
	}
}
