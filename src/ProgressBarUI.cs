/*
 * Shows a countdown bar above a target for one timed job: a building upgrade, a factory order or a
 * tech. Each Init overload stores that job's data, sets the icon and starts that job's refresh
 * method every half second. Each refresh scales the fill along x and writes the time left. When no
 * time is left it calls that job's completion method, which stops the loop, fills the bar, raises
 * a static event with the job's code, plays a sound, pushes a notification and returns the object
 * to the pool.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ProgressBarUI : MonoBehaviour
{
    /// <summary>
    /// The events are static, so subscribers hear every bar instance and tell jobs apart only by
    /// the code string passed in.
    /// </summary>
    public static event Action<string> OnBuildingProgressComplete;
    public static event Action<string> OnFactoryProgressComplete;
    public static event Action<string> OnTechProgressComplete;

    public Transform progress;
    public TextMeshPro text;
    public SpriteRenderer iconSprite;

    private Transform m_TargetTrans;
    /// <summary>
    /// Which of these data fields matters depends on the Init overload that was called; each
    /// refresh method reads only its own and does nothing while it is null.
    /// </summary>
    private BuildingSaveData m_BuildingSaveData;
    private FactoryData m_FactoryData;
    private TechSaveData m_TechSaveData;

    // Use this for initialization
    void Start()
    {
    }

    void OnDisable()
    {
        // The strings must match the method names exactly; a renamed refresh method would keep
        // being invoked after the bar is disabled.
        CancelInvoke("RefreshBuildUI");
        CancelInvoke("RefreshFactoryUI");
        CancelInvoke("RefreshTechUI");
    }

    void RefreshBuildUI()
    {
        if (m_BuildingSaveData == null)
        {
            return;
        }
        // Progress is elapsed time since the stored start over upgradeTimeLeft: with
        // upgradeTimeLeft 120 and 30 seconds passed, the fill is 0.25 and 90 seconds are shown.
        double secondPassed = DateTime.Now.Subtract(m_BuildingSaveData.upgradeStartTime).TotalSeconds;
        if (m_BuildingSaveData.upgradeTimeLeft > secondPassed)
        {
            progress.localScale = new Vector3((float)secondPassed / m_BuildingSaveData.upgradeTimeLeft, 1f, 1f);
            text.text = Util.GetTimeLeftFromSeconds((int)(m_BuildingSaveData.upgradeTimeLeft - secondPassed));
        }
        else
        {
            ProgressBuildingComplete();
        }
    }

    void RefreshFactoryUI()
    {
        if (m_FactoryData == null)
        {
            return;
        }
        int timeLeft = m_FactoryData.GetTimeLeftSeconds();
        if (timeLeft > 0)
        {
            // Fill is the finished share of the total: with secondsTotal 60 and 15 seconds left it
            // is 45/60 = 0.75, and the text reads 00:00:15 in TimeSpan's default format.
            progress.localScale = new Vector3((float)(m_FactoryData.secondsTotal - timeLeft) / m_FactoryData.secondsTotal, 1f, 1f);
            text.text = TimeSpan.FromSeconds(timeLeft).ToString();
        }
        else
        {
            ProgressFactoryComplete();
        }
    }

    void RefreshTechUI()
    {
        if (m_TechSaveData == null)
        {
            return;
        }
        int timeLeft = m_TechSaveData.GetTimeLeftSeconds();
        if (timeLeft > 0)
        {
            progress.localScale = new Vector3((float)(m_TechSaveData.secondsTotal - timeLeft) / m_TechSaveData.secondsTotal, 1f, 1f);
            text.text = TimeSpan.FromSeconds(timeLeft).ToString();
        }
        else
        {
            ProgressTechComplete();
        }
    }

    public void Init(Transform targetTrans, BuildingSaveData saveData)
    {
        m_TargetTrans = targetTrans;
        m_BuildingSaveData = saveData;
        // Parenting makes the bar follow the target, and the fixed local offset puts it at the
        // same spot under every target.
        this.transform.SetParent(m_TargetTrans);
        transform.localPosition = new Vector3(-0.5f, -0.45f, 0f);
        iconSprite.sprite = GameController.Asset.spriteProgressBuilding;

        // A zero delay runs the first refresh right away, then every 0.5 seconds until completion
        // or OnDisable cancels it.
        InvokeRepeating("RefreshBuildUI", 0f, 0.5f);

    }

    public void Init(Transform targetTrans, FactoryData saveData)
    {
        m_TargetTrans = targetTrans;
        m_FactoryData = saveData;
        this.transform.SetParent(m_TargetTrans);
        transform.localPosition = new Vector3(-0.5f, -0.45f, 0f);
        iconSprite.sprite = GameController.Asset.spriteProgressArmy;

        InvokeRepeating("RefreshFactoryUI", 0f, 0.5f);

    }

    public void Init(Transform targetTrans, TechSaveData saveData)
    {
        m_TargetTrans = targetTrans;
        m_TechSaveData = saveData;
        this.transform.SetParent(m_TargetTrans);
        transform.localPosition = new Vector3(-0.5f, -0.45f, 0f);
        iconSprite.sprite = GameController.Asset.spriteProgressTech;

        InvokeRepeating("RefreshTechUI", 0f, 0.5f);

    }

    void ProgressBuildingComplete()
    {
        // The loop is stopped before anything else so a later tick can't run completion again
        // while the object goes back to the pool.
        CancelInvoke("RefreshBuildUI");
        progress.localScale = Vector3.one;
        if (OnBuildingProgressComplete != null)
        {
            // Handlers run while this bar is still live and its building data is still set.
            OnBuildingProgressComplete(m_BuildingSaveData.buildingCode);
        }
        SoundManager.Instance.playSound(Resources.Load("Sound/1_Build/Complete") as AudioClip);
        OutGameUIManager.Instance.PushNotification("<color=lime>" + I2.Loc.LocalizationManager.GetTermTranslation(Utils.GetBuildingLangCode(m_BuildingSaveData.buildingCode)) + "</color> " + I2.Loc.LocalizationManager.GetTermTranslation("BUILDING_COMPLETE"));
        ObjectPoolManager.destroyPooled(this.gameObject);
    }

    void ProgressFactoryComplete()
    {
        CancelInvoke("RefreshFactoryUI");
        progress.localScale = Vector3.one;

        SoundManager.Instance.playSound(Resources.Load("Sound/1_Build/Complete") as AudioClip);
        // The bar returns to the pool before the event fires, and the event's handlers may take it
        // up again for the next order, so the finished order's code is read first.
        string armyCode = m_FactoryData.armyCode;
        ObjectPoolManager.destroyPooled(this.gameObject);

        if (OnFactoryProgressComplete != null)
        {
            OnFactoryProgressComplete(armyCode);
        }
        OutGameUIManager.Instance.PushNotification("<color=lime>" + I2.Loc.LocalizationManager.GetTermTranslation(armyCode) + "</color> " + I2.Loc.LocalizationManager.GetTermTranslation("TRAIN_COMPLETE"));
    }

    void ProgressTechComplete()
    {
        CancelInvoke("RefreshTechUI");
        progress.localScale = Vector3.one;

        if (OnTechProgressComplete != null)
        {
            OnTechProgressComplete(m_TechSaveData.techCode);
        }
        OutGameUIManager.Instance.PushNotification("<color=lime>" + I2.Loc.LocalizationManager.GetTermTranslation(m_TechSaveData.techCode) + "</color> " + I2.Loc.LocalizationManager.GetTermTranslation("TECH_COMPLETE"));
        SoundManager.Instance.playSound(Resources.Load("Sound/1_Build/Complete") as AudioClip);
        ObjectPoolManager.destroyPooled(this.gameObject);
    }
}
