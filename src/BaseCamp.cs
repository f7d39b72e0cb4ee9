/*
 * Runs one capturable camp that belongs to side A (1), side B (-1) or nobody (0), and reacts to
 * bodies passing through its trigger. OnTriggerEnter2D counts the living defenders in the fixed
 * bodys slots. When none remain it changes the owner through SetDirection, and it parks side-B
 * arrivals with AddBody. SetDirection raises OnCampDirectionReset, clears the slots and builds a
 * turret; when that turret is destroyed, a timed rebuild starts and the pillbox is emptied. A
 * child Pillbox forwards its trigger events here, and up to three soldiers can be hidden inside
 * the turret. Init must run first, because _size and _range stay 0 until it does.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BaseCamp : MonoBehaviour
{
    /// <summary>
    /// Parsed from the object's name in Init; the manager looks this camp up at index campId - 1,
    /// so camps are expected to be named 1, 2, 3 and so on.
    /// </summary>
    private int campId;
    public Transform turretTrans;
    private TextMesh campText;
    //1 A 0:free -1 B
    public int direction;
    /// <summary>
    /// Recounted from scratch on every enter trigger, but otherwise only adjusted by ++ and -- as
    /// slots are filled or released. SetDirection clears the slots without resetting it.
    /// </summary>
    public int curBodyCnt;
    [SerializeField]
    private BaseBody[] bodys = new BaseBody[Constant.MAX_CAMP_BODY_SIZE];

    private int _size;
    private int _range;
    /// <summary>
    /// Stays 0 until Init has called SetDirection, which is what keeps the starting assignment
    /// silent.
    /// </summary>
    private int visibleRange;

    private int resetTime;

    //扫描地面的位置
    private int groundPosY;
    private Vector3 scanSourcePos;

    /// <summary>
    /// Raised with the new side before direction changes; the manager uses it to keep its campDir
    /// table in step.
    /// </summary>
    public static event System.Action<BaseCamp, int> OnCampDirectionReset;
    public static event System.Action<BaseCamp, int> OnCampTaken;

    public Button goButton;
    public Button stayButton;

    //pillbox
    public Transform pillBoxTrans;
    public bool isPillboxOpen;
    [SerializeField]
    public List<BaseBody> soldierInPillbox = new List<BaseBody>();

    /// <summary>
    /// State for GetCurrentStopBodyDelayTime, which staggers the stop delays of bodies arriving one
    /// after another.
    /// </summary>
    private float preDelayStopTime = 1.6f;

    void Start()
    {
    }

    public void Init(int dir)
    {
        gameObject.layer = BaseData.LAYER_VALUE_CAMP;
        _range = 25;
        _size = Constant.MAX_CAMP_BODY_SIZE;
        // int.Parse throws on a name that is not a plain integer, so Init would stop before the
        // owner, buttons or pillbox events are set up.
        campId = int.Parse(gameObject.name);
        SetDirection(dir);
        visibleRange = 400;

        // Keyed by instance ID and guarded, so calling Init again does not throw on a duplicate
        // key.
        if (!MiniMap._instance.baseTrans.ContainsKey(GetInstanceID()))
        {
            MiniMap._instance.baseTrans.Add(GetInstanceID(), transform);
        }

        stayButton.gameObject.SetActive(false);
        goButton.gameObject.SetActive(false);

        // The pillbox's enter and exit triggers reach this camp only through these two
        // subscriptions.
        pillBoxTrans.GetComponent<Pillbox>().SoldierEnterEvent += SoldierColliderPillBox;
        pillBoxTrans.GetComponent<Pillbox>().BodyExitEvent += BodyExitPillBox;
    }

    //平时Basecamp里不会有东西
    void OnTriggerEnter2D(Collider2D other)
    {
        BaseBody body = other.gameObject.GetComponent<BaseBody>();
        if (body == null) { return; }

        // Maps the body's team flag onto the same 1 / -1 scale as direction.
        int bodyDir = body.__ifA ? 1 : -1;
        //基地内的兵才传信号
        if (direction == 0 || bodyDir == direction)
        {
            other.SendMessage("NearBasecamp", null, SendMessageOptions.DontRequireReceiver);
        }

        // In a free camp (direction 0) this is false, so only side-B bodies are counted; in
        // practice SetDirection has just emptied the slots.
        bool ownedByA = direction == 1;
        curBodyCnt = 0;
        for (int i = 0; i < _size; ++i)
        {
            if (bodys[i] != null && bodys[i].__health > 0 && bodys[i].isInCamp && bodys[i].__ifA == ownedByA)
            {
                // In a side-B camp, bodies marked ignoreCamp do not count as defenders.
                if (direction == -1)
                {
                    if (!bodys[i].ignoreCamp)
                    {
                        curBodyCnt++;
                    }
                }
                else
                {
                    curBodyCnt++;
                }
            }
        }

        // A full camp ignores newcomers. Comparing with _size also stops a camp that Init has not
        // set up, where _size is 0, from matching at once.
        if (_size != 0 && curBodyCnt == _size)
        {
            return;
        }

        // A camp changes hands only when it has no living defender left.
        if (curBodyCnt == 0)
        {
            if (direction != bodyDir)
            {
                // A side-B body cannot take the camp while any side-A body is within _range + 30
                // (55 units after Init).
                if (bodyDir == -1 && IsAnyTeamANearHere())
                {
                    return;
                }
                SetDirection(bodyDir);
            }

            if (bodyDir == -1)
            {
                // Only side-B bodies are parked here. Side-A bodies enter the slots through the
                // pillbox, in AddSoldierInPillbox.
                AddBody(body, GetCurrentStopBodyDelayTime());
            }
        }
        else if (direction == -1 && bodyDir == -1)
        {
            // Side-B reinforcements are added to a side-B camp that already has defenders; side-A
            // arrivals at an occupied camp change nothing.
            AddBody(body, GetCurrentStopBodyDelayTime());
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        BaseBody body = other.gameObject.GetComponent<BaseBody>();
        if (body == null) { return; }
        other.SendMessage("FarBasecamp", null, SendMessageOptions.DontRequireReceiver);
        int bodyDir = body.__ifA ? 1 : -1;
        // An opposing body that leaves runs the enter logic again, so a camp whose defenders died
        // while the enemy stood inside can still be taken on exit.
        if (bodyDir != direction)
        {
            OnTriggerEnter2D(other);
        }
    }

    public void BuildTurret()
    {
        // Cancelling both pending invokes lets a direct call, such as the one from SetDirection,
        // replace a rebuild countdown that is already running.
        CancelInvoke("BuildTurret");
        CancelInvoke("ShowRebuildTime");

        // If a turret child still exists, it is kept and no second one is made.
        if (turretTrans.GetComponentsInChildren<BaseBody>().Length > 0)
        {
            return;
        }
        if (campText != null && campText.gameObject.activeSelf)
        {
            ObjectPoolManager.destroyPooled(campText.gameObject);
        }

        // Side A's turret level comes from its built turret building; any other owner uses the
        // level data's baseLevel.
        GameObject turretObj = BaseTeam.MakeObject("C1", direction == 1 ? GameController.Building.GetBuildingLevel(Constant.BUILDING_PAOTAI) : GameController.Game.LevelData.baseLevel, direction == 1, turretTrans.position);
        turretObj.transform.SetParent(turretTrans);
        turretObj.GetComponent<BaseC1>().InitGame();
        // The destroy subscription is what starts the rebuild cycle in OnTurretDestroy.
        turretObj.GetComponent<BaseC1>().OnC1Destroy += OnTurretDestroy;
    }

    public void SetDirection(int dir)
    {
        //每次设置不管方向是否发生改变,都会执行初始化操作
        if (OnCampDirectionReset != null)
        { OnCampDirectionReset(this, dir); }
        // Handlers of OnCampDirectionReset have already run, so they saw the old direction field
        // and received the new side only as the argument.
        direction = dir;
        if (direction == 1)
        {
            // visibleRange is 0 until Init has set the starting side, so the sounds and messages stay
            // silent for that side and for any call made before Init.
            if (visibleRange > 0)
            {
                SoundManager.Instance.playSound(Resources.Load("Sound/8_Kill/Lost_Base") as AudioClip);
                MessageManager.Instance.Message(I2.Loc.LocalizationManager.GetTermTranslation("TEAMA_NEW_BASECAMP"), MessageManager.greenColor);
                if (OnCampTaken != null)
                {
                    OnCampTaken(this, direction);
                }
            }            
            if (pillBoxTrans != null)
            {
                pillBoxTrans.GetComponent<BoxCollider2D>().enabled = true;                
            }
            // Ownership by side A opens the pillbox at once, and side-B timed releases stop.
            isPillboxOpen = true;

            CancelInvoke("AIBodyMove");
        }
        else if (direction == -1)
        {
            if (visibleRange > 0)
            {
                SoundManager.Instance.playSound(Resources.Load("Sound/7_Lost/Lost_Base") as AudioClip);
                MessageManager.Instance.Message(I2.Loc.LocalizationManager.GetTermTranslation("TEAMB_NEW_BASECAMP"), MessageManager.redColor);
                if (OnCampTaken != null)
                {
                    OnCampTaken(this, direction);
                }
            }

            if (pillBoxTrans != null)
            {
                pillBoxTrans.GetComponent<BoxCollider2D>().enabled = true;
            }

            // Repeats every 10 seconds after a first 10-second wait; the IsInvoking check prevents
            // a second schedule if side B takes the camp again.
            if (!IsInvoking("AIBodyMove"))
            {
                InvokeRepeating("AIBodyMove", 10f, 10f);
            }
        }

        //Reset the basecam body list.
        for (int i = 0; i < bodys.Length; i++)
        {
            // Slots are cleared on every call, but neither curBodyCnt nor soldierInPillbox is
            // cleared here.
            bodys[i] = null;
        }
        // A camp that becomes free gets no turret.
        if (dir != 0)
        {
            //重生前,直接build
            BuildTurret();
        }
    }
    //display rebuild time
    public void ShowRebuildTime()
    {
        if (campText != null)
        {
            // The count is shown first and then decremented. For example, with a rebuild time of 3
            // at one call per second, it shows 3, 2, 1 and 0, and the fifth call takes it below 0
            // and removes the text.
            campText.text = resetTime.ToString();
        }

        resetTime--;
        if (resetTime < 0)
        {
            if (campText != null && campText.gameObject.activeSelf)
            {
                ObjectPoolManager.destroyPooled(campText.gameObject);
            }
            CancelInvoke("ShowRebuildTime");
        }
    }

    //pillbox open/close
    public void OnTapStayButton()
    {
        isPillboxOpen = true;        
        // Opening the pillbox also pulls in side-A BaseE1 and BaseE2 bodies already standing near
        // the camp.
        ScanGround(1);
        goButton.gameObject.SetActive(true);
        stayButton.gameObject.SetActive(false);
        MessageManager.Instance.Message(I2.Loc.LocalizationManager.GetTermTranslation("BASECAMP_OPEN"), MessageManager.yellowColor);
    }

    public void OnTapGoButton()
    {
        isPillboxOpen = false;
        SoldierOutPillboxStayOne();
        goButton.gameObject.SetActive(false);
        stayButton.gameObject.SetActive(true);
        MessageManager.Instance.Message(I2.Loc.LocalizationManager.GetTermTranslation("BASECAMP_CLOSE"), MessageManager.greenColor);
    }

    //在basecamp内扫描热身中的玩家队员
    void ScanGround(int dir)
    {
        // The scan is centred on the camp's x position at the height held in groundPosY.
        scanSourcePos.y = groundPosY;
        scanSourcePos.x = transform.position.x;
        ScanPos(dir, scanSourcePos);
    }

    void ScanPos(int dir, Vector3 pos)
    {
        if (dir == 1)
        {
            List<BaseBody> nearBodies = TeamA.Instance.GetBodysAtPosWithRange(pos, _range);
            foreach (BaseBody body in nearBodies)
            {
                // These checks compare exact runtime type names, so subclasses of these types do
                // not match.
                string typeName = body.GetType().ToString();
                if (typeName == "BaseE1" || typeName == "BaseE2")
                {
                    AddSoldierInPillbox(body);
                }
            }
        }
        else if (dir == -1)
        {
            // Side B is found by a physics overlap on its scan layer, not through a team query.
            Collider2D[] colliders = Physics2D.OverlapCircleAll(pos, _range, BaseData.SCAN_LAYER_B);
            if (colliders != null)
            {
                for (int i = 0; i < colliders.Length; ++i)
                {
                    BaseBody enemyBody = colliders[i].gameObject.GetComponent<BaseBody>();
                    if (enemyBody != null)
                    {
                        string typeName = enemyBody.GetType().ToString();
                        if (typeName == "E1")
                        {
                            AddSoldierInPillbox(enemyBody);
                        }
                    }
                }
            }
        }
    }

    #region PILLBOX
    public void SoldierColliderPillBox(BaseBody body)
    {
        if (body.__ifA)
        {
            // A side-A soldier gets in only while the gate is open.
            if (isPillboxOpen)
            {
                AddSoldierInPillbox(body);
            }
        }
        else
        {
            if (soldierInPillbox.Count == 0)
            {
                AddSoldierInPillbox(body);
            }
            else
            {
                // Random.Range(0, 100) returns 0 to 99, so a side-B soldier joins a pillbox that
                // is already occupied 50 times in 100.
                int chance = Random.Range(0, 100);
                if (chance < 50)
                {
                    AddSoldierInPillbox(body);
                }
            }
        }
    }

    public void BodyExitPillBox(BaseBody body)
    {
        string typeName = body.GetType().ToString();
        if (typeName == "BaseE1")
        {
            // Clearing the flag lets Pillbox report this body again on its next entry; only BaseE1
            // is reset here.
            body.isInBastion = false;
        }
        if (direction == 1)
        {
            if (body.ignoreCamp) { return; }
            // Only side A's front camp, the highest-numbered side-A camp in the manager, holds
            // soldiers that leave the pillbox.
            if (!IsTheFirstCamp(1)) { return; }
            if (body.__ifA && body.__direction == 1 && !body.isControled)
            {
                // The wait is half of the rotating stop delay, between 0 and about 1.6 seconds.
                body.StayInCamp(true, GetCurrentStopBodyDelayTime() * 0.5f);
            }
        }
    }

    public void AddSoldierInPillbox(BaseBody body)
    {
        int bodyDir = body.__ifA ? 1 : -1;
        if (bodyDir != direction) { return; }
        if (body.ignoreCamp) { return; }
        // Three is the pillbox capacity; extra soldiers are turned away silently.
        if (soldierInPillbox.Count >= 3) { return; }
        BaseC1 baseC1 = turretTrans.GetComponentInChildren<BaseC1>();
        // With no turret standing, for example during a rebuild, nobody can enter.
        if (baseC1 == null) { return; }

        //添加进pillbox
        soldierInPillbox.Add(body);
        baseC1.AddSoldier(body);
        body.ignoreCamp = true;//This will prevant the soldier auto go out camp.
        
        if (direction == 1)
        {
            for (int i = 0; i < _size; i++)
            {
                // Takes the first reusable slot; if every slot is live, the soldier is in the
                // pillbox but holds no slot and is not counted.
                if (bodys[i] == null || bodys[i].__health <= 0 || !bodys[i].isInCamp)
                {
                    bodys[i] = body;
                    bodys[i].StayInCamp(true, 0f);
                    body.ignoreMoveCommand = true;
                    curBodyCnt++;
                    break;
                }
            }
            // When the first side-A soldier enters, the gate closes and Stay appears, so each
            // further soldier needs the player to reopen it.
            if (soldierInPillbox.Count == 1 && stayButton != null)
            {
                stayButton.gameObject.SetActive(true);
                //关闭大门
                isPillboxOpen = false;
            }
        }

        // Every admitted soldier is hidden, whichever side it belongs to.
        body.gameObject.SetActive(false);
    }

    public void SoldierOutPillbox()
    {
        if (soldierInPillbox.Count == 0) { return; }
        BaseC1 baseC1 = null;
        // Always takes index 0 until the list is empty, so no element is skipped while removing.
        while (soldierInPillbox.Count > 0)
        {
            BaseBody soldier = soldierInPillbox[0];
            soldier.isInCamp = false;
            soldier.ignoreCamp = false;
            soldier.ignoreMoveCommand = false;
            soldier.gameObject.SetActive(true);

            if (baseC1 != null)
            {
                baseC1.DeleteSoldier(soldier);
            }
            soldierInPillbox.RemoveAt(0);
        }

        // Releases every slot on both sides with no delay, because the turret is gone.
        for (int i = 0; i < _size; i++)
        {
            if (bodys[i] != null)
            {
                bodys[i].StayInCamp(false, 0f);
                bodys[i].ForceStop(false);
                bodys[i].SetControl(false);
                bodys[i] = null;
            }
        }
        curBodyCnt = 0;

        if (baseC1 != null)
        {
            baseC1.ClearSoldiers();
        }
    }

    public void SoldierOutPillboxStayOne()
    {
        if (soldierInPillbox.Count == 0) { return; }
        BaseC1 baseC1 = gameObject.GetComponentInChildren<BaseC1>();
        // Releases every soldier in the list, just as SoldierOutPillbox does.
        while (soldierInPillbox.Count > 0)
        {
            BaseBody soldier = soldierInPillbox[0];
            soldier.isInCamp = false;
            soldier.ignoreCamp = false;
            soldier.ignoreMoveCommand = false;
            soldier.gameObject.SetActive(true);
            if (baseC1 != null)
            {
                baseC1.DeleteSoldier(soldier);
            }
            soldierInPillbox.RemoveAt(0);
        }

        // Only side A's slots are freed here, each after 0.3 seconds; side-B slots stay filled.
        if (direction == 1)
        {
            for (int i = 0; i < _size; i++)
            {
                if (bodys[i] != null)
                {
                    bodys[i].StayInCamp(false, 0.3f);
                    bodys[i].ForceStop(false);
                    bodys[i].SetControl(false);
                    bodys[i] = null;
                }
            }
            curBodyCnt = 0;
        }

        if (baseC1 != null)
        {
            baseC1.RefreshCountUI();
        }
    }
    #endregion

    //添加进basecamp
    private void AddBody(BaseBody body, float delayStop)
    {
        // A body that is already parked or in the pillbox is never placed twice.
        if (body.ignoreCamp || body.isInCamp) { return; }
        if (direction == -1)
        {
            int chance = Random.Range(0, 100);
            // Roughly half of the side-B arrivals move on instead of stopping, unless IsAINeedStay
            // is true.
            if (chance < 50 && !IsAINeedStay())
            {
                // At side B's rearmost camp, the highest-numbered one, the body always keeps going
                // in direction -1.
                if (IsTheNearestCamp(-1))
                {
                    body.ResetDirection(-1);
                }
                else
                {
                    // Random.Range(0, 2) on ints returns 0 or 1, so 1 sends the body on as side B
                    // and 0 turns it toward side A, each half the time.
                    int random = Random.Range(0, 2);
                    int newDir = (random >= 1) ? -1 : 1;
                    body.ResetDirection(newDir);
                }
            }
            else
            {
                for (int i = 0; i < _size; ++i)
                {
                    // A side-B slot can also be reused when it holds an ignoreCamp body.
                    if (bodys[i] == null || bodys[i].__health <= 0 || bodys[i].ignoreCamp || !bodys[i].isInCamp)
                    {
                        bodys[i] = body;
                        bodys[i].StayInCamp(true, delayStop);
                        curBodyCnt++;
                        break;
                    }
                }

                // When ten or more are parked, each parked body leaves with a 50% chance, using
                // the same direction choice as above.
                if (curBodyCnt >= 10)
                {
                    for (int i = 0; i < _size; ++i)
                    {
                        if (bodys[i] != null)
                        {
                            chance = Random.Range(0, 100);
                            if (chance < 50)
                            {
                                if (IsTheNearestCamp(-1))
                                {
                                    bodys[i].ResetDirection(-1);
                                }
                                else
                                {
                                    int random = Random.Range(0, 2);
                                    int newDir = (random >= 1) ? -1 : 1;
                                    bodys[i].ResetDirection(newDir);
                                }
                                bodys[i].StayInCamp(false, 0f);
                                curBodyCnt--;
                                bodys[i] = null;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            //dir:1
            for (int i = 0; i < _size; ++i)
            {
                if (bodys[i] == null || bodys[i].__health <= 0 || !bodys[i].isInCamp)
                {
                    bodys[i] = body;
                    bodys[i].StayInCamp(true, delayStop);
                    curBodyCnt++;
                    break;
                }
            }
        }
    }

    #region basecamp position
    public bool IsTheFirstCamp(int dir)
    {
        // Delegates to the manager, which answers false when it has no instance.
        return BaseCampManager.IsTheFirstCamp_STATIC(campId, dir);
    }

    public bool IsTheNearestCamp(int dir)
    {
        return BaseCampManager.IsTheNearestCamp_STATIC(campId, dir);
    }

    public bool IfOurCamp(int dir)
    {
        return (direction == dir);
    }

    public bool IsAnyTeamANearHere()
    {
        // Searches a radius 30 units wider than the camp's own range.
        List<BaseBody> nearBodies = TeamA.Instance.GetBodysAtPosWithRange(transform.position, _range + 30);
        if (nearBodies.Count > 0)
        {
            return true;
        }
        else { return false; }
    }

    private void OnTurretDestroy()
    {
        CancelInvoke("ShowRebuildTime");

        // The countdown text starts from the rebuild time, and BuildTurret fires after the same
        // number of seconds.
        resetTime = Constant.REBUILD_TURRET_TIME;
        campText = BaseCampManager.Instance.GetRebuildText();
        campText.transform.SetParent(turretTrans);
        // Places the countdown three units above the turret anchor.
        campText.transform.localPosition = Vector3.up * 3;

        Invoke("BuildTurret", Constant.REBUILD_TURRET_TIME);
        InvokeRepeating("ShowRebuildTime", 0f, 1f);

        // Soldiers cannot stay in a destroyed turret, so all of them are let out at once.
        SoldierOutPillbox();

        if (direction == 1)
        {
            goButton.gameObject.SetActive(false);
            stayButton.gameObject.SetActive(false);

            MessageManager.Instance.Message(I2.Loc.LocalizationManager.GetTermTranslation("TEAMA_C1_DESTROYED"), MessageManager.redColor);
        }
        else
        {
            MessageManager.Instance.Message(I2.Loc.LocalizationManager.GetTermTranslation("TEAMB_C1_DESTROYED"), MessageManager.greenColor);
        }
    }
    #endregion

    #region AI
    private float GetCurrentStopBodyDelayTime()
    {
        // Adds 0.8 per call and wraps to 0 once the value passes 3.2. Starting from 1.6, the first
        // call returns 2.4, so bodies arriving together get different stop delays.
        preDelayStopTime += 0.8f;

        if (preDelayStopTime > 3.2f) { preDelayStopTime = 0f; }
        return preDelayStopTime;
    }

    void AIBodyMove()
    {
        // Runs every 10 seconds on side-B camps. Each parked body has a 50% chance to leave,
        // unless IsAINeedStay is true.
        if (direction == -1 && !IsAINeedStay())
        {
            for (int i = 0; i < _size; i++)
            {
                if (bodys[i] != null)
                {
                    int chance = Random.Range(0, 100);
                    if (chance < 50)
                    {
                        if (IsTheNearestCamp(-1))
                        {
                            bodys[i].ResetDirection(-1);
                        }
                        else
                        {
                            int random = Random.Range(0, 2);
                            int newDir = (random >= 1) ? -1 : 1;
                            bodys[i].ResetDirection(newDir);
                        }
                        bodys[i].StayInCamp(false, 0f);
                        curBodyCnt--;
                        bodys[i] = null;
                    }
                }
            }
        }
    }

    bool IsAINeedStay()
    {
        // campId 0 is excluded because the manager reads index campId - 1.
        if (campId > 0 && (BaseCampManager.GetCampDirection(campId) == -1)) { return true; }
        return false;
    }
    #endregion
}
