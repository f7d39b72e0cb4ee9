/*
 * A bottom-bar button that adds one unit of a saved army type to TeamA. Init binds it to a
 * TeamSaveData, takes the cooldown length from the army template, shows the icon and level badge,
 * and starts a cooldown. Update then drains that cooldown into a fill image until EndFreeze hides
 * it. A tap that passes CanBuild spends one from the local count, adds a member to TeamA and
 * restarts the cooldown. RefreshUI recolours the button from the count and the team's capacity.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;

public class AddArmyUI : MonoBehaviour
{
    public Text textCount;
    public Image imageIcon;
    public Image imageProgress;
    public Image imageLevel;

    private TeamSaveData m_Data;
    private ArmyData m_ArmyData;
    /// <summary>
    /// Seconds left before the next build. EndFreeze parks it at -1, so Update and CanBuild treat
    /// any non-positive value as ready.
    /// </summary>
    private float m_cooldownLeft;
    /// <summary>
    /// Copy of teamCount taken in Init. Taps decrement this copy, and it drives the label and the
    /// greying in RefreshUI.
    /// </summary>
    private int count;
    private int level;

    void Start()
    {
    }
    
    void Update()
    {
        if (m_cooldownLeft > 0f)
        {
            m_cooldownLeft -= Time.deltaTime;
            // The fill runs from 1 down to 0. With a 10-second cooldown and 4 seconds left, it
            // shows 0.4.
            imageProgress.fillAmount = m_cooldownLeft / m_ArmyData.coolDownSeconds;

            if (m_cooldownLeft <= 0f)
            {
                EndFreeze();
            }
        }
    }

    public void Init(TeamSaveData data)
    {
        m_Data = data;
        m_ArmyData = GameController.Data.GetArmyTemplate(data.armyCode);
        count = data.teamCount;
        name = m_Data.armyCode;

        imageIcon.sprite = GameController.Asset.GetArmyByCode(data.armyCode);
        level = m_Data.GetLevel();
        // Level 1 shows no badge. Higher levels get a badge sprite, tinted with
        // Constant.levelColor on odd levels (3, 5, ...) and left white on even ones.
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

        //init at start
        RefreshUI();
        // Every button starts out cooling down, so no unit can be built the moment the bar
        // appears.
        StartFreeze();
    }

    void StartFreeze()
    {
        m_cooldownLeft = m_ArmyData.coolDownSeconds;
        imageProgress.fillAmount = m_cooldownLeft / m_ArmyData.coolDownSeconds;
        imageProgress.enabled = true;
    }

    void EndFreeze()
    {
        imageProgress.enabled = false;
        m_cooldownLeft = -1;
    }

    /// <summary>
    /// A build needs the cooldown to be over, a positive saved team count and free room in TeamA.
    /// </summary>
    bool CanBuild()
    {
        if (m_cooldownLeft > 0f)
        {
            return false;
        }
        if(m_Data.teamCount <= 0)
        {
            return false;
        }
        if (TeamA.Instance.currentTeamSize >= TeamA.Instance.maxTeamSize)
        {
            return false;
        }
        return true;
    }

    public void OnTapButton()
    {
        if (!CanBuild())
        {
            RefreshUI();
            // Only a full team gets a message; a running cooldown or an empty stock just refreshes
            // the button.
            if (TeamA.Instance.currentTeamSize >= TeamA.Instance.maxTeamSize)
            {
                MessageManager.Instance.Message(LocalizationManager.GetTermTranslation("MSG_FULL"), MessageManager.redColor);
            }
            return;
        }
        if (count > 0)
        {
            count--;
            TeamA.Instance.AddMember(m_Data.armyCode,m_Data.armyCode,level);
            SoundManager.Instance.playSound(Resources.Load("Sound/1_Build/Building") as AudioClip);

            StartFreeze();
        }

        RefreshUI();
    }

    public void RefreshUI()
    {
        textCount.text = "x" + count;

        if(count <= 0)
        {
            imageIcon.color = Color.grey;
            textCount.color = Color.red;
            imageLevel.color = Color.grey;
            GetComponent<Image>().color = Color.grey;
        }
        else if (TeamA.Instance.IsTeamFull())
        {
            // When the team is full, the icon and count flash red over 0.5 s and then return to
            // white over 0.3 s, so both end white.
            Sequence iconFlash = DOTween.Sequence();
            iconFlash.Append(imageIcon.DOColor(Color.red, 0.5f));
            iconFlash.Append(imageIcon.DOColor(Color.white, 0.3f));

            Sequence countFlash = DOTween.Sequence();
            countFlash.Append(textCount.DOColor(Color.red, 0.5f));
            countFlash.Append(textCount.DOColor(Color.white, 0.3f));
        }
        else
        {
            imageIcon.color = Color.white;
            textCount.color = Color.white;
        }
    }
}
