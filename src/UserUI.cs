/*
 * Shows the player's profile, read from PlayData and GameController each time the screen opens:
 * name, medal, level, experience bar, battle and plunder totals, population and avatar. Tabs lead
 * to the army and tech screens. The avatar button opens the avatar popup, whose Done calls
 * UpdateAvatar to refresh only the picture.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserUI : BaseUI
{

    //User Name
    public Text textPlayerName;

    public Text textMedal;

    public Text textLevel;

    public Image imageMedal;

    public Image imageAvatar;

    //Level Exp
    public Scrollbar m_Exp;

    //VS Times
    public Text textVS;

    //Total Army
    public Text textArmy;

    //Total Gold
    public Text textGoldRobbed;

    //Total Petrol
    public Text textPetrolRobbed;

    //Total Population
    public Text textPopulation;

    public TabUI tabUI;

    void Start()
    {
    }

    public override void OnBringIn()
    {
        UpdateUI();
        gameObject.SetActive(true);
        SoundManager.Instance.playSound(Resources.Load("Sound/11_UI/Open") as AudioClip);
    }

    public override void OnDismiss()
    {

        gameObject.SetActive(false);
    }



    void UpdateUI()
    {
        textPlayerName.text = PlayData.NickName;
        // The medal's term key is "MEDAL" followed by the medal's numeric value, for example
        // "MEDAL2".
        textMedal.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("MEDAL" + (int)PlayData.Medal));
        textLevel.text = PlayData.Level.ToString();
        textVS.text = PlayData.TotalVSTimes.ToString();
        textArmy.text = GameController.Data.GetTotalTeamCount().ToString();
        textGoldRobbed.text = PlayData.GoldRobed.ToString();
        textPetrolRobbed.text = PlayData.PetrolRobed.ToString();
        textPopulation.text = PlayData.GetPopulation().ToString();

        m_Exp.size = Utils.GetExpProgress(PlayData.Level, PlayData.Exp);
        imageAvatar.sprite = GameController.Asset.GetAvatarLarge(PlayData.Avatar);
        imageMedal.sprite = GameController.Asset.GetMedal(PlayData.Medal);
        // SetNativeSize sizes the image to the new sprite's pixels, so it must follow the sprite
        // assignment.
        imageMedal.SetNativeSize();
        // Rebuilt on every open: tab 0 (INFO) has no action, the BUILD tab opens the army screen
        // and the TECH tab opens the tech screen.
        tabUI.Init(new string[] { I2.Loc.LocalizationManager.GetTermTranslation("INFO"), 
                I2.Loc.LocalizationManager.GetTermTranslation("BUILD"), 
                I2.Loc.LocalizationManager.GetTermTranslation("TECH")}, new System.Action[] { null, () => OnTapTabArmy(), () => OnTapTabTech() }, 0);
    }

    public void UpdateAvatar()
    {
        imageAvatar.sprite = GameController.Asset.GetAvatarLarge(PlayData.Avatar);
    }

    public void OnTapClose()
    {
        OutGameUIManager.Instance.GotoMainUI();
    }

    public void OnTapTabInfo()
    {

    }

    public void OnTapTabTech()
    {
        OutGameUIManager.Instance.GotoTechUI();
    }

    public void OnTapTabArmy()
    {
        // The flag passed here is true, while UpgradeUI's busy path passes false.
        OutGameUIManager.Instance.GotoArmyUI(true);
    }

    public void OnTapChangeAvatar()
    {
        OutGameUIManager.Instance.PopupAvatarUI();
    }
}
