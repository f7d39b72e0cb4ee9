/*
 * A button for the M1 super weapon whose cooldown is shortened by the TE11 tech level. It binds
 * itself to M1 on wake and restarts its cooldown on every game start. Update counts the cooldown
 * down on a fill image and a seconds label. EndFreeze then shows a pulsing Ready state with a
 * green background. A tap only opens the spawn flow, and the cooldown restarts when SpawnMaskUI
 * reports that a spawn has ended.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using DG.Tweening;

public class AddSuperUI : MonoBehaviour
{
    public Image imageIcon;
    public Image imageProgress;
    public Text countDownText;

    private SuperData m_SuperData;
    private float m_cooldownLeft;
    private float coolDownTime;

    void Awake()
    {
        // Runs the game-start handler once on wake, so the button is bound and cooling down before
        // any OnGameStart event arrives.
        GameManager_OnGameStart();
    }

    void Start()
    {
        SpawnMaskUI.OnSpawnEnd += SpawnMaskUI_OnSpawnEnd;
    }
    void OnEnable()
    {
        // The subscription is paired with OnDisable, so a disabled button ignores game starts.
        GameManager.OnGameStart += GameManager_OnGameStart;
    }
    void OnDisable()
    {
        GameManager.OnGameStart -= GameManager_OnGameStart;
    }

    void Update()
    {
        if (m_cooldownLeft > 0f)
        {
            m_cooldownLeft -= Time.deltaTime;
            imageProgress.fillAmount = m_cooldownLeft / coolDownTime;
            // Whole seconds are rounded up, so 2.3 seconds left reads 3.
            countDownText.text = Mathf.CeilToInt(m_cooldownLeft).ToString();

            if (m_cooldownLeft <= 0f)
            {
                EndFreeze();
            }
        }
    }

    void OnDestroy()
    {
        SpawnMaskUI.OnSpawnEnd -= SpawnMaskUI_OnSpawnEnd;
    }

    public void Init(SuperWeapon superCode)
    {
        m_SuperData = GameController.Data.GetSuperTemplate(superCode);
        // Each TE11 level cuts 4% off the base cooldown. A 30-second base at level 5 becomes 30 ×
        // 0.8 = 24 seconds.
        coolDownTime = m_SuperData.coolDownSeconds * (1 - GameController.Tech.GetTechLevel("TE11") * 0.04f);
        name = superCode.ToString();

        //init at start
        RefreshUI();
        StartFreeze();
    }

    void StartFreeze()
    {
        m_cooldownLeft = coolDownTime;
        imageProgress.fillAmount = m_cooldownLeft / coolDownTime;
        imageProgress.enabled = true;

        countDownText.text = string.Empty;
        // Completes and kills tweens on the text, including the endless Ready fade, before the
        // colour reset restores full alpha.
        countDownText.DOKill(true);
        countDownText.color = Color.white;
        GetComponent<Image>().DOKill(true);
        GetComponent<Image>().color = Color.white;
    }


    void EndFreeze()
    {
        countDownText.text = "Ready";
        countDownText.DOFade(0.25f,0.8f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.InOutSine);

        imageProgress.enabled = false;
        m_cooldownLeft = -1;

        // The background turns green, and the button punches in scale to draw the eye.
        GetComponent<Image>().color = new Color(40f/255f,1f,0,1);
        transform.DOPunchScale(Vector3.one*1.05f,0.5f,2,1f);

        MessageManager.Instance.Message(LocalizationManager.GetTermTranslation("SUPER_READY"), MessageManager.greenColor);
    }

    bool CanSpawn()
    {
        if (m_cooldownLeft > 0f)
        {
            return false;
        }

        return true;
    }

    public void OnTapButton()
    {
        if (!CanSpawn())
        {
            RefreshUI();
            return;
        }

        // Tapping does not restart the cooldown. That happens only when SpawnMaskUI raises
        // OnSpawnEnd.
        InGameUIManager.Instance.PopSpawnWeapon(SuperWeapon.M1);

        SoundManager.Instance.playSound(Resources.Load("Sound/Game/RadarOn") as AudioClip);
    }

    public void RestartFreeze()
    {
        StartFreeze();
        RefreshUI();
    }

    public void RefreshUI()
    {
    }

    void SpawnMaskUI_OnSpawnEnd(SuperWeapon weapon)
    {
        RestartFreeze();
    }

    void GameManager_OnGameStart()
    {
        // Init runs only the first time; later game starts just restart the cooldown.
        if(m_SuperData == null)
        {
            Init(SuperWeapon.M1);
        }
        
        RestartFreeze();
    }


}
