/*
 * Runs a dialog for choosing how many units of one army to queue. Init stores the army code, fills
 * in stats from the template and the team save data, and shows the panel. The count starts at half
 * of Constant.MAX_BUILD_COUNT, and OnTapMore, OnTapLess and SetBuildCount change it, each
 * redrawing the time and cost totals. OnTapDone charges petrol and gold at the level-dependent
 * price times the count, queues the order in the factory, switches to the army UI, sends analytics
 * and hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using I2.Loc;

public class BuildArmyUI : MonoBehaviour {

    public Image imageArmy;
    public Text textName;
    public Text textPetrol;
    public Text textGold;
    public Text textHave;
    public Text textAtk;
    public Text textRange;
    public Text textHP;
    public Text textSkill;
    public Text textTime;
    public Text textCount;
    public Text textPetrolTotal;
    public Text textGoldTotal;
    public GameObject goldObj;
    public GameObject goldTotalObj;
    public Scrollbar scrollBar;
    public RectTransform buildButtonRect;

    string m_ArmyCode;
    int m_count;

	void Start () {
	
	}

    public void Init(string armyCode)
    {
        m_ArmyCode = armyCode;
        UpdateUI();
        OnBringIn();
    }


	void OnBringIn()
	{
		gameObject.SetActive (true);
	}

	void OnDismiss()
	{
		gameObject.SetActive (false);
	}

    void UpdateUI()
    {
        // The integer cast truncates, so a maximum of 15 starts the count at 7.
        m_count = (int)(Constant.MAX_BUILD_COUNT * 0.5f);

        textName.text = LocalizationManager.GetTermTranslation(m_ArmyCode);
        imageArmy.sprite = GameController.Asset.GetArmyByCode(m_ArmyCode);

        ArmyData armyData = GameController.Data.GetArmyTemplate(m_ArmyCode);

        textAtk.text = armyData.initAttack.ToString();
        textRange.text = armyData.range.ToString();
        textHP.text = armyData.initHealth.ToString();
        textSkill.text = m_ArmyCode;
        // The per-unit labels use the template's base buyPrice, while the totals in UpdateCountUI
        // use the level-dependent GetBuyPrice.
        textPetrol.text = armyData.buyPrice.Petrol.ToString();

        TeamSaveData teamData = GameController.Data.GetTeamData(m_ArmyCode);
        if (teamData == null)
        {
            textHave.text = LocalizationManager.GetTermTranslation("HAVE") + " <color='red'>(0)</color>";
        }
        else
        {
            textHave.text = LocalizationManager.GetTermTranslation("HAVE") + " <color='lime'>(" + GameController.Data.GetTeamData(m_ArmyCode).teamCount + ")</color>";
        }

        if(armyData.buyPrice.Gold > 0)
        {
            textGold.text = armyData.buyPrice.Gold.ToString();
            goldObj.SetActive(true);
        }
        else
        {
            goldObj.SetActive(false);
        }

        UpdateCountUI();
    }

    void UpdateCountUI()
    {
        ArmyData armyData = GameController.Data.GetArmyTemplate(m_ArmyCode);
        // The build time scales linearly with the count: 30 seconds per unit times 12 units gives
        // 360 seconds, shown as 00:06:00.
        textTime.text = (System.TimeSpan.FromSeconds(armyData.buildSeconds*m_count)).ToString();

        TeamSaveData teamData = GameController.Data.GetTeamData(m_ArmyCode);
        // teamData is dereferenced without a null check, so a team record must already exist.
        // ArmyItemUI's build mode registers one for unlocked armies.
        Price price = armyData.GetBuyPrice(teamData.GetLevel());


        int goldtotal = price.Gold * m_count;
        int petroltotal = price.Petrol * m_count;

        textPetrolTotal.text = petroltotal.ToString();
        // A total turns red when the player cannot afford it, but it is not blocked here;
        // OnTapDone does the real check.
        if(PlayData.IsPetrolEnough(petroltotal))
        {
            textPetrolTotal.color = Color.white;
        }
        else
        {
            textPetrolTotal.color = Color.red;
        }

        if(goldtotal > 0)
        {
            textGoldTotal.text = goldtotal.ToString();
            goldTotalObj.SetActive(true);
            if (PlayData.IsGoldEnough(goldtotal))
            {
                textGoldTotal.color = Color.white;
            }
            else
            {
                textGoldTotal.color = Color.red;
            }
        }
        else
        {
            goldTotalObj.SetActive(false);
        }
        

        textCount.text = m_count.ToString();

        // The bar's size shows the count as a fraction of the maximum, for example 12 of 24 gives
        // 0.5. Resetting value to 0 keeps the handle at the left.
        scrollBar.size = (float)m_count / (float)Constant.MAX_BUILD_COUNT;
        scrollBar.value = 0;
    }

    public void OnTapMore()
    {
        // OnTapMore and OnTapLess keep the count within 1 to MAX_BUILD_COUNT, while SetBuildCount
        // assigns its argument directly.
        if (m_count >= Constant.MAX_BUILD_COUNT) return;

        m_count ++;
        UpdateCountUI();
    }

    public void OnTapLess()
    {
        if (m_count <= 1) return;

        m_count --;
        UpdateCountUI();
    }

    public void OnTapDone()
    {
        ArmyData armyData = GameController.Data.GetArmyTemplate(m_ArmyCode);
        TeamSaveData teamData = GameController.Data.GetTeamData(m_ArmyCode);
        Price price = armyData.GetBuyPrice(teamData.GetLevel());


        int goldtotal = price.Gold * m_count;
        int petroltotal = price.Petrol * m_count;

        // Deducts both totals in a single AddPrice call. When it returns false, the code reports
        // the first shortfall it finds, checking gold before petrol, and returns without queueing.
        if (! PlayData.AddPrice(new Price(-petroltotal, -goldtotal, 0)))
        {
            Debug.Log(PlayData.IsGoldEnough(goldtotal) + " - " + PlayData.IsPetrolEnough(petroltotal));
            if(! PlayData.IsGoldEnough(goldtotal))
            {
                OutGameUIManager.Instance.PushNotification(string.Format( LocalizationManager.GetTermTranslation("NOT_ENOUGH"), LocalizationManager.GetTermTranslation("GOLD") ));
            }
            else if(! PlayData.IsPetrolEnough(petroltotal))
            {
                OutGameUIManager.Instance.PushNotification(string.Format(LocalizationManager.GetTermTranslation("NOT_ENOUGH"), LocalizationManager.GetTermTranslation("PETROL")));
            }
            
            return;
        }

        SoundManager.Instance.playSound(Resources.Load("Sound/1_Build/Training") as AudioClip);

        // The order is queued only after payment succeeded. The analytics event below records the
        // balances after the deduction.
        GameController.Factory.AddBuild(m_ArmyCode, m_count);
        OutGameUIManager.Instance.GotoArmyUI(false);

        SoundManager.Instance.playSound(Resources.Load("Sound/Game/GameStart") as AudioClip);

        string eventSendString = "TIME_ARMY_UIBUTTON_BUILDING";
        var customData = new Dictionary<string, object>() {
            { "armycode", m_ArmyCode},
            { "armylevel", teamData.GetLevel()},
            { "armycount", m_count},
            { "lv", PlayData.Level},
            { "petrol", PlayData.Petrol},
            { "gold", PlayData.Gold},
            { "gems", PlayData.Gems},
            { "gemsused", PlayData.GemsUsed},
        };
        UnityEngine.Analytics.Analytics.CustomEvent(eventSendString, customData);

        OnDismiss();
    }

    public void SetBuildCount(int count)
    {
        m_count = count;
        UpdateCountUI();
    }

    public void OnTapClose()
    {
        OnDismiss();
    }
}
