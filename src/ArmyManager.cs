using UnityEngine;

/// <summary>
/// Unit stats by level, read from the ArmyData templates. Attack and health grow by their ratio of
/// the initial value for each level above 1: 100 attack with a ratio of 0.1 gives 120 at level 3.
/// </summary>
public class ArmyManager : MonoBehaviour
{
    /// <summary>
    /// One badge per unit level, at index level - 1.
    /// </summary>
    public Sprite[] levelSprites;

    public int GetATKFromLevel(string armyCode, int level)
    {
        ArmyData data = GameController.Data.GetArmyTemplate(armyCode);
        return Mathf.RoundToInt(data.initAttack * (1 + data.attackRatio * (level - 1)));
    }

    public int GetHealthFromLevel(string armyCode, int level)
    {
        ArmyData data = GameController.Data.GetArmyTemplate(armyCode);
        return Mathf.RoundToInt(data.initHealth * (1 + data.healthRatio * (level - 1)));
    }

    public float GetRangeFromLevel(string armyCode, int level)
    {
        return GameController.Data.GetArmyTemplate(armyCode).range;
    }

    public float GetSpeedFromLevel(string armyCode, int level)
    {
        return GameController.Data.GetArmyTemplate(armyCode).speed;
    }

    public float GetATKIntervalFromLevel(string armyCode)
    {
        return GameController.Data.GetArmyTemplate(armyCode).AtkInterval;
    }

    public ATK_TYPE GetATKType(string armyCode)
    {
        return GameController.Data.GetArmyTemplate(armyCode).atkType;
    }

    public AMR_TYPE GetArmorType(string armyCode)
    {
        return GameController.Data.GetArmyTemplate(armyCode).amrType;
    }

    public Sprite GetLevelSprite(int level)
    {
        return levelSprites[level - 1];
    }
}
