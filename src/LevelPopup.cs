using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail of the level chosen on LevelUI's map: its enemy and its three objectives, one per star.
/// Start sends the battle scene to that chapter and level.
/// </summary>
public class LevelPopup : BaseUI
{
    public Text textTitle;
    public Text textEnemy;
    public Text textWin;
    public Text textTime;
    public Text textLost;
    public RectTransform startRect;

    private int m_LevelIndex;

    public override void OnBringIn()
    {
        gameObject.SetActive(true);
        SoundManager.Instance.playSound(Resources.Load("Sound/11_UI/Open") as AudioClip);
    }

    public override void OnDismiss()
    {
        gameObject.SetActive(false);
    }

    public void UpdateUI(LevelNodeUI node)
    {
        m_LevelIndex = node.levelIndex;
        LevelData data = GameController.Data.GetLevelData(OutGameUIManager.Instance.levelUI.chapterCode, m_LevelIndex);
        textTitle.text = string.Format(LocalizationManager.GetTermTranslation("LEVEL_GAME"), m_LevelIndex);
        textEnemy.text = data.enermyName;
        // A level with killRequired is won by that many kills; GameManager gives the other two
        // stars for a win within timeRequired seconds and for at most lostRequired units lost.
        textWin.text = data.killRequired > 0 ? string.Format(LocalizationManager.GetTermTranslation("LEVEL_KILL"), data.killRequired) : LocalizationManager.GetTermTranslation("LEVEL_WIN");
        textTime.text = string.Format(LocalizationManager.GetTermTranslation("LEVEL_TIME"), data.timeRequired);
        textLost.text = string.Format(LocalizationManager.GetTermTranslation("LEVEL_LOST"), data.lostRequired);
    }

    public void OnTapStart()
    {
        GameController.Game.chapterSelected = OutGameUIManager.Instance.levelUI.chapterCode;
        GameController.Game.levelSelected = m_LevelIndex;
        GameController.Game.levelDirection = GameManager.DIRECTION.LEVEL;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
    }

    public void OnTapClose()
    {
        OnDismiss();
    }
}
