/*
 * Shows one chapter tile: its localized name, lock state by player level, and star progress.
 * Tapping opens that chapter's level list. UpdateUI must be called to refresh the tile;
 * IsAvailable and OnTapButton apply the same level test.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

public class ChapterItemUI : MonoBehaviour {

	public string chapterCode;

	public Text textChapterName;
	public Text textChapterProgress;
	public Text textLevelRequired;
	public Image[] imageStars;

    public GameReward[] reward1;
    public GameReward[] reward2;
    public GameReward[] reward3;

	public int requiredLevel;

	// Use this for initialization
	void Start () {
		
	}

	public void UpdateUI(){
		textChapterName.text = LocalizationManager.GetTermTranslation(chapterCode);
		// The chapter unlocks when the player level reaches requiredLevel.
		if (PlayData.Level >= requiredLevel) {
			for (int i = 0; i < imageStars.Length; i++) {
				imageStars [i].enabled = true;
			}
			textChapterProgress.enabled = true;
			textLevelRequired.enabled = false;
			GetComponent<Image>().color = Color.white;
		} else {
			for (int i = 0; i < imageStars.Length; i++) {
				imageStars [i].enabled = false;
			}
			GetComponent<Image> ().color = Color.grey;
			textChapterProgress.enabled = false;
			textLevelRequired.enabled = true;
			// The translated term is a format string whose {0} receives the required level.
			textLevelRequired.text = string.Format (LocalizationManager.GetTermTranslation("REQUIRED_LEVEL"), requiredLevel);
		}

		int starCount = 0;
		// Levels are numbered from 1 to MAX_CHAPTER_LEVELS, with at most 3 stars each.
		for (int i = 1; i <= Constant.MAX_CHAPTER_LEVELS; i++) {
			starCount += GameController.Data.GetLevelStarCount(chapterCode, i);
		}
		textChapterProgress.text = string.Format ("{0}/{1}", starCount, Constant.MAX_CHAPTER_LEVELS * 3);

		// Each 15 stars lights one header star. For example, 32 stars gives floor(2.13) = 2, so
		// the first two images use the star sprite.
		float cutoff = Mathf.FloorToInt(starCount / 15f);
		for (int i = 0; i < imageStars.Length; i++) {
			if (i < cutoff) {
				imageStars [i].sprite = GameController.Asset.spriteStar;
			} else {
				imageStars [i].sprite = GameController.Asset.spriteNoStar;
			}
		}
	}

	public bool IsAvailable(){
		return PlayData.Level >= requiredLevel;
	}

	public void OnTapButton(){
		if (PlayData.Level >= requiredLevel) {
			OutGameUIManager.Instance.GotoLevelUI (chapterCode);
		} else {
			// DOKill(true) completes any running punch first, so repeated taps do not stack the
			// scale.
			textLevelRequired.transform.DOKill (true);
			textLevelRequired.transform.DOPunchScale (Vector3.one * 0.5f, 0.25f, 1, 1f);
		}
	}
}
