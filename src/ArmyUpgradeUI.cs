/*
 * Fills an army card with icon, level badge, level text and experience bar. InitUpgrade shows and
 * pulses the experience a unit earned, and writes that experience into the team's save data before
 * reading the level. InitReady shows the remaining unit count, coloured by stock thresholds,
 * without changing any data. Both share the same badge and bar logic.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Analytics;

public class ArmyUpgradeUI : MonoBehaviour
{
    public Text textCount;
    public Text textExpAdd;
    public Image imageIcon;
    public Image imageLevel;
    public Text textLevel;
    public Scrollbar expBar;

    public void InitUpgrade(string armyCode)
    {
        // The count label is optional on this card.
        if (textCount != null)
        {
            textCount.enabled = false;
        }

        textExpAdd.enabled = true;
        int addExp = GameController.Game.armyExpAdd[armyCode];
        textExpAdd.text = string.Format("+{0} XP", addExp);
        // The XP label pulses between full alpha and 0.4 with no end.
        textExpAdd.DOFade(0.4f, 0.8f).SetLoops(-1, LoopType.Yoyo);
        TeamSaveData data = GameController.Data.GetTeamData(armyCode);
        imageIcon.sprite = GameController.Asset.GetArmyByCode(armyCode);

        // The experience is added before the level is read, so the card shows the level and
        // progress after the gain.
        data.AddExp(addExp);

        int level = data.GetLevel();
        textLevel.text = "Lv." + level;
        if (level > 1)
        {
            imageLevel.enabled = true;
            imageLevel.sprite = GameController.Army.GetLevelSprite(level);
            // Same badge rule as the build button: hidden at level 1, levelColor on odd levels,
            // white on even ones.
            if (level % 2 == 1)
            {
                imageLevel.color = Constant.levelColor;
            }
            else
            {
                imageLevel.color = Color.white;
            }
        }
        else
        {
            imageLevel.enabled = false;
        }

        expBar.size = Utils.GetArmyExpProgress(level, data.exp);
        // The bar is kept at a sliver of at least 0.02, so it stays visible just after a level-up.
        if (expBar.size < 0.02f)
        {
            expBar.size = 0.02f;
        }
    }

    public void InitReady(string armyCode)
    {
        if (textCount != null)
        {
            textCount.enabled = true;
        }

        textExpAdd.enabled = false;
        TeamSaveData data = GameController.Data.GetTeamData(armyCode);
        // A card without a count text shows the rest, as the guard above allows.
        if (textCount != null)
        {
            textCount.text = string.Format("x{0}",data.teamCount);

            // Red at or below ARMY_LESS_COUNT, yellow up to ARMY_MEDIUM_COUNT, green above that.
            if (data.teamCount <= Constant.ARMY_LESS_COUNT)
            {
                textCount.color = Color.red;
            }
            else if (data.teamCount <= Constant.ARMY_MEDIUM_COUNT)
            {
                textCount.color = Color.yellow; 
            }
            else
            {
                textCount.color = Color.green; 
            }
        }

        imageIcon.sprite = GameController.Asset.GetArmyByCode(armyCode);

        int level = data.GetLevel();
        textLevel.text = "Lv." + level;
        if (level > 1)
        {
            imageLevel.enabled = true;
            imageLevel.sprite = GameController.Army.GetLevelSprite(level);
            if (level % 2 == 1)
            {
                imageLevel.color = Constant.levelColor;
            }
            else
            {
                imageLevel.color = Color.white;
            }
        }
        else
        {
            imageLevel.enabled = false;
        }

        // Progress within the current level sets the bar, with the same 0.02 floor as InitUpgrade.
        expBar.size = Utils.GetArmyExpProgress(level, data.exp);
        if (expBar.size < 0.02f)
        {
            expBar.size = 0.02f;
        }
    }
}
