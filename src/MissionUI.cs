/*
 * Fills the objectives panel from the current level's kill, time and lost requirements, then shows
 * it. Closing the panel hands control back to the game UI.
 */
using I2.Loc;
using UnityEngine.UI;

/// <summary>
/// The level's three objectives, worded as LevelPopup words them.
/// </summary>
public class MissionUI : BaseUI
{
    public Text textKill;
    public Text textTime;
    public Text textLost;

    public override void OnBringIn()
    {
        LevelData data = GameController.Game.LevelData;
        // Each translated term is used as a format string, and its {0} placeholder receives the
        // level's value.
        textKill.text = string.Format(LocalizationManager.GetTermTranslation("LEVEL_KILL"), data.killRequired);
        textTime.text = string.Format(LocalizationManager.GetTermTranslation("LEVEL_TIME"), data.timeRequired);
        textLost.text = string.Format(LocalizationManager.GetTermTranslation("LEVEL_LOST"), data.lostRequired);
        gameObject.SetActive(true);
    }

    public void OnTapClose()
    {
        InGameUIManager.Instance.GotoGameUI();
    }
}
