/*
 * A land body with no attack or Update of its own that reacts to hits. It flashes red, pulses two
 * light sprites and, on team B, awards gold with a popup effect at most once every 0.25 s. Hits
 * are rebroadcast through the static OnD1Hit with the unit's team flag. On destruction it raises
 * OnD1Destroy and removes boardObj.
 */
using UnityEngine;
using DG.Tweening;

public class BaseD1 : BaseLandBody
{
    

    public event System.Action OnD1Destroy;
    /// <summary>
    /// Static, so one subscription hears hits on every BaseD1. The bool is the hit unit's __ifA.
    /// </summary>
    public static event System.Action<bool> OnD1Hit;


   
    public GameObject boardObj;

    public UnityEngine.SpriteRenderer light1Render;
    public UnityEngine.SpriteRenderer light2Render;
    SpriteRenderer m_Renderer;

    protected void Awake()
    {
        base.Awake();
        this.enabled = false;

        m_Renderer = this.GetComponent<SpriteRenderer>();
    }

    void Start ()
    {
        DoLight();
	}

    private void OnEnable()
    {
        // The hit handler follows the enabled state, so enabling and disabling repeatedly never
        // leaves it attached twice.
        OnBodyHit += BaseD1_OnBodyHit;
    }

    private void OnDisable()
    {
        OnBodyHit -= BaseD1_OnBodyHit;
    }

    void DoLight()
    {
        // Alpha fades to 0.4 over 1.5 s and back, looping forever.
        light1Render.DOFade(0.4f, 1.5f).SetEase(Ease.InSine).SetLoops(-1, LoopType.Yoyo);
        light2Render.DOFade(0.4f, 1.5f).SetEase(Ease.InSine).SetLoops(-1, LoopType.Yoyo);
    }

    private void BaseD1_OnBodyHit(BaseBody body)
    {
        // Killing running tweens and resetting to white lets rapid hits restart the flash instead
        // of layering it: red over 0.2 s, then white over 0.1 s.
        m_Renderer.DOKill();
        m_Renderer.color = Color.white;
        m_Renderer.DOColor(Color.red, 0.2f).OnComplete(()=> { m_Renderer.DOColor(Color.white, 0.1f); });
        // Gold is throttled. With hits at 1.0, 1.1 and 1.3 s, only the hits at 1.0 and 1.3 pay 0.5
        // gold each.
        if (__ifA == false && UnityEngine.Time.time > LastGoldFxTime + .25f)
        {
            FxManager.MakeGoldAddFx(__transform.position + new Vector3(0, 5));
            LastGoldFxTime = Time.time;
            GameController.Game.AddGold(0.5f);
        }
        if (OnD1Hit != null)
            OnD1Hit(__ifA);
    }
    float LastGoldFxTime;

    public override void InitData(string armyCode, int level, bool ifA)
    {
        this.gameObject.layer = BaseData.LAYER_VALUE_IGNORE;
        this.__armyCode = armyCode;
        this.__ifA = ifA;
        this.__level = level;
        this.__direction = ifA ? 1 : -1;
        this.isForceStop = false;
        this.isNearBasecamp = false;
        // Both teams ignore move commands, and no range, attack or interval is loaded.
        this.ignoreMoveCommand = true;
    }

    
    public override void InitGame()
    {
        this.gameObject.tag = BaseData.GROUND_TAG;
        //新建一个单位时 就已经设置好
        this.gameObject.layer = !this.__ifA ? BaseData.LAYER_VALUE_B : BaseData.LAYER_VALUE_A;
        if (__level > 1)
            SetupLevel(6);
        if (__ifA)
        {
            __enermyLayer = TeamA.hitLayer;
        }
        else
        {
            __enermyLayer = TeamB.hitLayer;
        }
        // Health includes the tech bonus for this army code.
        __health = GameController.Army.GetHealthFromLevel(__armyCode, __level)
            + GameController.Tech.GetHealthAdd(__armyCode);
        __maxHealth = __health;
        isGrounded = true;
        this.enabled = true;
        HealthManager.Instance.BaseBody_OnTroopAdded(this);
    }

    protected override void SelfDestroy()
    {
        FxManager.MakeTankDieAtPoint(__transform.position);
        if(OnD1Destroy != null)
            OnD1Destroy();
        base.SelfDestroy();
        // boardObj is destroyed after the base teardown.
        GameObject.Destroy(boardObj);
    }
}
