using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// End of battle: the result, the stars of the objectives met, what was earned and each team's
/// exp, which ArmyUpgradeUI adds to the saved team as it shows it.
/// </summary>
public class ResultUI : BaseUI
{
    public Text textTitle;
    public Image[] imageStars;
    public Text textGold;
    public Text textExp;
    public Text textPetrol;
    public Transform armyListTrans;
    public GameObject armyUpgradePref;

    public void UpdateUI(bool ifWin)
    {
        GameManager game = GameController.Game;
        textTitle.text = LocalizationManager.GetTermTranslation(ifWin ? "GAME_WIN" : "GAME_LOSE");
        for (int i = 0; i < imageStars.Length; i++)
        {
            imageStars[i].sprite = game.missionsComplete[i] ? GameController.Asset.spriteStar : GameController.Asset.spriteNoStar;
        }
        textGold.text = "+" + game.goldGet;
        textExp.text = "+" + game.expGet;
        textPetrol.text = "+" + game.petrolGet;

        foreach (string armyCode in game.armyExpAdd.Keys)
        {
            GameObject upgradeObj = Instantiate(armyUpgradePref);
            upgradeObj.transform.SetParent(armyListTrans);
            upgradeObj.transform.localScale = Vector3.one;
            upgradeObj.GetComponent<ArmyUpgradeUI>().InitUpgrade(armyCode);
        }
    }

    public void OnTapBack()
    {
        GameController.Game.BackToBase();
    }
}
