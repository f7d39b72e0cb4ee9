/*
 * Builds the battlefield view and turns touch input into camera panning and unit orders. Awake
 * picks a map, randomly in VS mode or when the level asks for it, then loads its terrain,
 * background and weather effect. One-finger drags shift a target x that LateUpdate clamps and
 * eases the camera toward, while a short tap box-casts for a team A unit to select. A two-finger
 * swipe and a drag on a single unit issue move orders. canScroll is shared by drags, the
 * multi-touch block and game end, and detectTouch stops all of this once the game ends.
 */
using UnityEngine;
using System.Collections;
using HedgehogTeam.EasyTouch;
using System.Collections.Generic;
using DigitalRuby.RainMaker;

public class ModelCamera : MonoBehaviour 
{
    #region Variables

    public static ModelCamera Instance;

    public Camera uiCamera;

    public Transform bgTrans;
    public SpriteRenderer bgFarRenderer;
    public GameObject cloudObj;
    /// <summary>
    /// Overwritten in Awake from the game mode or the level data.
    /// </summary>
    public MAP gameMap = MAP.RANDOM;
    /// <summary>
    /// Half-range of camera travel, computed in Start; LateUpdate keeps the target within
    /// -limitX..limitX.
    /// </summary>
    public float limitX;
    const int BG_Z_INDEX = 30;

    public bool canScroll = true;
    public bool detectTouch = true;

    public float scrollSpeed=0.5f;
    /// <summary>
    /// Sum of both fingers' movement during a two-finger gesture, read and reset in LateUpdate.
    /// </summary>
    private float deltaX;
    private float deltaY;
    private Vector3[] touchPosArea;

    private float leftX;        //左面无限滚动
    private float rightX;       //右面无限滚动

    public static event System.Action<int> OnAllMove;
    public static event System.Action<BaseBody> OnBasebodyHit;


    /// <summary>
    /// Camera x target; LateUpdate clamps it and eases the camera toward it.
    /// </summary>
    private float m_Offset = 0;
    private Transform m_Transform;
    /// <summary>
    /// Touches less than this many pixels above the screen bottom do not scroll.
    /// </summary>
    int limitY = 100;

    /// <summary>
    /// Component type name used for group selection; "All" selects by BaseBody, and
    /// ResetMoveDirection treats "None" as "All".
    /// </summary>
    public string armyName = "All";
    public int direction = -1;
    private GameObject m_TerrainObj;
    private Vector2 preTouchPos;
    private GameObject fxObj;
    private BaseBody dragTarget;
    private Vector3 dragStartPos;
    #endregion
    #region Unity events
    void Awake()
    {
        Instance = this;
        m_Transform = this.transform;       
        if (GameController.Game.isVS)
        {
            gameMap = MAP.RANDOM;
        }
        else
        {
            gameMap = GameController.Game.LevelData.gameMap;
        }
       
        if (gameMap == MAP.RANDOM)
        {
            // Integer Random.Range excludes its upper bound, so any map declared before RANDOM can
            // come up, but never RANDOM itself.
            gameMap = (MAP)Random.Range(0, (int)MAP.RANDOM);
        }

        string _mapName = gameMap.ToString();

        if (m_TerrainObj == null)
        {
            m_TerrainObj = Instantiate(Resources.Load("Terrain/" + _mapName)) as GameObject;
            m_TerrainObj.transform.position = Vector3.zero;
            m_TerrainObj.transform.localScale = Vector3.one;
        }
        // Background assets drop the last character of the map name, so SNOW1, SNOW2 and SNOW3 all
        // load the assets named SNOW.
        bgFarRenderer.sprite = Resources.Load<Sprite>("BG_Far/" + _mapName.Substring(0, _mapName.Length - 1));
        GameObject _bg = Instantiate(Resources.Load("BG/" + _mapName.Substring(0, _mapName.Length - 1))) as GameObject;
        bgTrans = _bg.transform;

        bgTrans.SetParent(m_Transform);
        bgTrans.localPosition = Vector3.zero;
        bgTrans.localScale = Vector3.one;

        // Snow maps always get snow and desert maps never get weather; any other map gets rain
        // when the roll 0..99 is at most 60, a 61 in 100 chance, with intensity between 0.2 and
        // 0.7.
        if (gameMap == MAP.SNOW1 ||gameMap==MAP.SNOW2||gameMap==MAP.SNOW3)
        {
            fxObj = Instantiate(Resources.Load("Fx/Snow")) as GameObject;
            fxObj.transform.SetParent(this.transform);
            fxObj.transform.localScale = Vector3.one;
            fxObj.transform.localPosition = new Vector3(0, 50, 0);
        }
        else if(gameMap != MAP.DESERT1 && gameMap != MAP.DESERT2 && gameMap != MAP.DESERT3&&Random.Range(0,100)<=60)
        {
            fxObj = Instantiate(Resources.Load("Fx/Rain")) as GameObject;
            fxObj.transform.SetParent(this.transform);
            fxObj.transform.localScale = Vector3.one;
            fxObj.transform.localPosition = new Vector3(0, 0, 6);
            fxObj.GetComponent<RainScript2D>().RainIntensity = Random.Range(0.2f, 0.7f);
        }
    }

    void Start() 
    {
        touchPosArea = new Vector3[5];
        Vector3 bottomRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0));
        // TeamB's x, less half the world x of the viewport's bottom-right corner, less a margin of
        // 45.
        limitX=TeamB.Instance.transform.position.x-bottomRight.x * 0.5f-45;
        Debug.Log("----------------"+bottomRight);
        //初始化定位位置为TeamA
        MoveX(TeamA.Instance.transform.position.x+70f);
	}

    void OnEnable()
    {
        EasyTouch.On_TouchDown += HandleOn_TouchDown;
      
        GameManager.OnGameEnd += GameManager_OnGameEnd;
        EasyTouch.On_DragStart += EasyTouch_On_DragStart;
        EasyTouch.On_DragEnd += EasyTouch_On_DragEnd;
    }

    void EasyTouch_On_DragStart(Gesture gesture)
    {
        Debug.Log("EasyTouch_On_DragStart "+ gesture.pickedObject);
        // Only drags that start on a team A layer object with a BaseBody, other than army codes C1
        // and D1, become unit drags. Turning canScroll off keeps such a drag from panning the
        // camera.
        if (gesture.pickedObject == null)
            return;
        if (gesture.pickedObject.layer != BaseData.LAYER_VALUE_A)
            return;
        BaseBody _body = gesture.pickedObject.GetComponent<BaseBody>();
        if (_body == null || _body.__armyCode == "C1" || _body.__armyCode == "D1")
            return;
        dragTarget = _body;
        dragStartPos = gesture.position;
        //更改手势监测
        canScroll = false;
    }

    void EasyTouch_On_DragEnd(Gesture gesture)
    {
        Debug.Log("EasyTouch_On_DragEnd " + gesture.swipe);
        //更改手势监测
        canScroll = true;
        if (dragTarget == null)
            return;
        int _dir =0 ;
        // Left retreats with -1 and right attacks with 1; down or any other swipe leaves 0 with no
        // message. Whatever the direction, the unit is then released from control and allowed to
        // move.
        if (gesture.swipe == EasyTouch.SwipeDirection.Left)
        {
            _dir = -1;
            MessageManager.Instance.Message(I2.Loc.LocalizationManager.GetTermTranslation("RETREATING"), MessageManager.yellowColor);
        }
        else if (gesture.swipe == EasyTouch.SwipeDirection.Right)
        {
            _dir = 1;
            MessageManager.Instance.Message(I2.Loc.LocalizationManager.GetTermTranslation("ATTACKING"), MessageManager.yellowColor);
        }
        else if (gesture.swipe == EasyTouch.SwipeDirection.Down)
        {
            _dir = 0;
        }
       // Integer Random.Range(1, 3) picks clip 1 or 2.
       SoundManager.Instance.playSound(Resources.Load("Sound/9_Order/Allright" + Random.Range(1, 3)) as AudioClip);
         dragTarget.ResetDirection(_dir);
        dragTarget.SetControl(false);
        dragTarget.ForceStop(false);
        dragTarget = null;
    }

    void GameManager_OnGameEnd(bool ifWin)
    {
        canScroll = false;
        detectTouch = false;

    }
    void OnDisable()
    {
        EasyTouch.On_TouchDown -= HandleOn_TouchDown;      
        GameManager.OnGameEnd -= GameManager_OnGameEnd;
        EasyTouch.On_DragStart -= EasyTouch_On_DragStart;
        EasyTouch.On_DragEnd -= EasyTouch_On_DragEnd;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void Update()
    {

        // Game end clears detectTouch, which freezes input here and camera movement in LateUpdate.
        if (!detectTouch)
            return;
        if (Input.touchCount == 1)
		{
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                preTouchPos = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                // A touch counts as a tap only if it ended near where it began and scrolling is
                // allowed; z is set to -10 before the box cast.
                if (canScroll && Util.IsNearPos(preTouchPos, touch.position))
                {                  
                    Vector3 curTouch = Camera.main.ScreenToWorldPoint(touch.position);
                    curTouch.z = -10;
                    DetectTouchFromPos(curTouch);
                }
            }
        }
        else if (Input.touches.Length == 2)
        {
            // Both fingers' movement is added up over every frame of the gesture.
            for (int i = 0; i < 2; i++)
            {
                deltaX += Input.touches[i].deltaPosition.x;
                deltaY += Input.touches[i].deltaPosition.y;
            }
        }
    }

    void LateUpdate()
    {
        if (!detectTouch)
            return;
        Vector3 cameraPos = m_Transform.position;

        // The clamp is symmetric around x 0.
        if (m_Offset < -limitX)
        {
            m_Offset = -limitX;
        }else if (m_Offset > limitX) 
        {
            m_Offset = limitX;
        }      
        // Each frame covers a quarter of the remaining distance, so from 0 toward 100 the camera
        // reaches 25, then 43.75, then about 57.8; the easing speed depends on frame rate.
        cameraPos.x = Mathf.Lerp(cameraPos.x, m_Offset, 0.25f);       
        m_Transform.position = cameraPos;

        // The background is a child of this transform and is offset by a tenth of the camera x in
        // the opposite direction, -10 when the camera is at 100, so it scrolls slower than the
        // scene.
        bgTrans.localPosition = new Vector3(-cameraPos.x * 0.1f, 0, BG_Z_INDEX);

        if (deltaX != 0 && Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // A swipe is a stop order when it moves more down than sideways: deltaX 20 with
                // deltaY -30 stops, while deltaX 20 with deltaY -10 attacks. Sideways movement of
                // 12 or less gives no order.
                if (deltaY < 0 && deltaY < -Mathf.Abs(deltaX))
                {
                    ResetMoveDirection(armyName, 0);
                    if (OnAllMove != null)
                        OnAllMove(0);
                    MessageManager.Instance.Message(I2.Loc.LocalizationManager.GetTermTranslation("STAND_BY"),  MessageManager.yellowColor);
                }
                else if (Mathf.Abs(deltaX) > 12)
                {
                    if (deltaX > 0)
                    {
                        ResetMoveDirection(armyName, 1);
                        if (OnAllMove != null)
                            OnAllMove(1);
                        MessageManager.Instance.Message(I2.Loc.LocalizationManager.GetTermTranslation("ATTACKING"), MessageManager.yellowColor);
                    }
                    else
                    {
                        ResetMoveDirection(armyName, -1);
                        if (OnAllMove != null)
                            OnAllMove(-1);
                        MessageManager.Instance.Message(I2.Loc.LocalizationManager.GetTermTranslation("RETREATING"), MessageManager.yellowColor);
                    }
                }
                // The sums are reset only after a gesture has been judged on a touch end.
                deltaX = deltaY = 0;
            }
        }
    }
    #endregion

    /// <summary>
    /// Sets the target only; clamping and easing happen in LateUpdate.
    /// </summary>
    public void MoveX(float targetX)
    {
        m_Offset = targetX;
    }

    void DetectTouchFromPos(Vector2 curTouchPos)
    {

        //获取第一个被点击的物体     
        BaseBody _body = null;
        // Casts a 10 by 10 box forward 200 units from the touch point against SCAN_LAYER_A, within
        // depth -10..10, and uses only the first hit.
        RaycastHit2D _hitinfo = Physics2D.BoxCast(curTouchPos, new Vector2(10, 10), 0, Vector3.forward, 200f, BaseData.SCAN_LAYER_A, -10f, 10f);
        if (_hitinfo.transform != null)
        {
            _body = _hitinfo.transform.GetComponent<BaseBody>();
        }
        //如果点到物体
        if (_body != null)
        {
            // Tapping a team A unit that takes orders toggles selection: an already controlled
            // unit clears the whole selection, otherwise the unit is taken under control and
            // stopped. Any other tap clears the selection.
            if (_body.__ifA && !_body.ignoreMoveCommand)
            {
                if (OnBasebodyHit != null)
                    OnBasebodyHit(_body);
                if (_body.isInControl)
                {
                    CancelSelect();
                }
                else
                {
                    _body.SetControl(true);                    
                    _body.ForceStop(true);
                }
            }
            else
            {
                CancelSelect();               
            }
        }
        else
        {
            CancelSelect();          
        }
    }

    /// <summary>
    /// 选择某一兵种
    /// </summary>
    /// <param name="_typeName"></param>
    public void SelectAllWithType(string _typeName)
    {       
        armyName = _typeName;
        SoundManager.Instance.playSound(Resources.Load("Sound/10_Other/Select_Unit") as AudioClip);
        List<BaseBody> bodyList = TeamA.Instance.GetBodys();

        for (int i = 0; i < bodyList.Count; ++i)
        {
            if (bodyList[i] != null)
            {
                if (bodyList[i].ignoreMoveCommand)
                    continue;
                // GetComponent by type name returns null for units without that type, so they are
                // deselected, as are units outside the control area; newly selected units are
                // stopped.
                BaseBody _body = (BaseBody)(bodyList[i].gameObject.GetComponent(_typeName));
                if (!Util.IsInControlArea(bodyList[i].transform.position) || _body == null)
                {
                    if (bodyList[i].isInControl)
                        bodyList[i].SetControl(false);
                }
                else
                {

                    if (!_body.isInControl)
                    {
                        _body.SetControl(true);
                        _body.ForceStop(true);
                    }
                }
            }
        }

    }
    public void CancelSelect()
    {
        List<BaseBody> bodyList = TeamA.Instance.GetBodys();

        for (int i = 0; i < bodyList.Count; ++i)
        {
            if (bodyList[i] != null)
            {
                // Units that ignore move commands are left as they are; each other controlled unit
                // is released and allowed to move again.
                if (bodyList[i].ignoreMoveCommand)
                    continue;
                if (bodyList[i].isInControl)
                {
                    bodyList[i].SetControl(false);
                    bodyList[i].ForceStop(false);
                }
            }
        }
        armyName = "All";
    }
    /// <summary>
    /// 屏蔽摄像机操作
    /// </summary>
    /// <param name="ifBlock"></param>
    public void BlockTouch(bool ifBlock)
    {
        canScroll = !ifBlock;
    }
    /// <summary>
    /// Coroutine overload used by HandleOn_TouchDown; it sets canScroll back to true once time
    /// seconds have passed.
    /// </summary>
    IEnumerator BlockTouch(float time)
    {
        canScroll = false;
       yield return new WaitForSeconds(time);
       canScroll = true;
    }
	public void ReleaseBlockTouch()
    {
        // false resolves to the bool overload, so scrolling is re-enabled at once.
        BlockTouch(false);
    }  
    //在点击敌人头部操作按钮回调
    public void ResetControlEnemy(string _name)
    {
        SetEnemyName(_name);
    }
    public void SetEnemyName(string armyCode)
    {
        armyName = armyCode;       
        string baseCode = armyCode; 
        // Turns an army code into the component type name used below; codes not listed are used
        // unchanged, and "All" becomes BaseBody.
        switch (armyCode)
        {
            case "E1":
                baseCode = "BaseE1";
                break;
            case "E2":
                baseCode = "BaseE2";
                break;
            case "E3":
                baseCode = "BaseE3";
                break;
            case "E4":
                baseCode = "BaseE3";
                break;

            case "T1":
                baseCode = "BaseT1";
                break;
            case "T2":
                baseCode = "BaseT2";
                break;
            case "T3":
                baseCode = "BaseT3";
                break;
            case "T4":
                baseCode = "BaseT4";
                break;

            case "F1":
                baseCode = "BaseF1";
                break;
            case "F2":
                baseCode = "BaseF2";
                break;               
        }
        if (armyCode == "All")
        {
            baseCode = "BaseBody";
        }       
        List<BaseBody> bodyList = TeamA.Instance.GetBodys();

        for (int i = 0; i < bodyList.Count; ++i)
        {
            if (bodyList[i] != null)
            {
                if (bodyList[i].ignoreMoveCommand)
                    continue;
                BaseBody _body = (BaseBody)(bodyList[i].gameObject.GetComponent(baseCode));
                if (!Util.IsInControlArea(bodyList[i].transform.position) || _body == null)
                {
                    if (bodyList[i].isInControl)
                        bodyList[i].SetControl(false);
                }
                else
                {

                    // Unlike SelectAllWithType, newly selected units are not stopped here.
                    if (!_body.isInControl)
                    {
                        _body.SetControl(true);
                    }
                }
            }
        }
    }
    void ResetMoveDirection(string armyCode, int dir)
    {
        // Reselects before ordering, so only units of the named type inside the control area
        // receive the order.
        if (armyCode == "None")
        {
            SetEnemyName("All");
        }
        else
        {
            SetEnemyName(armyCode);
        }
        List<BaseBody> bodyList = TeamA.Instance.GetBodys();

        for (int i = 0; i < bodyList.Count; ++i)
        {
            if (bodyList[i] != null && bodyList[i].isInControl)
            {
                // A dir of 0 stops the controlled units; -1 or 1 turns them, lets them move and
                // takes them out of camp.
                if (dir != 0)
                {
                    bodyList[i].ResetDirection(dir);
                    bodyList[i].ForceStop(false);
                    bodyList[i].StayInCamp(false);
                }
                else
                {
                    bodyList[i].ForceStop(true);
                }
            }
        }
        SoundManager.Instance.playSound(Resources.Load("Sound/9_Order/Allright" + Random.Range(1, 3)) as AudioClip);
    }

    void HandleOn_TouchDown(Gesture gesture)
    {
        //检查是否点击到UI界面，优先处理UI事件
        if (gesture.IsOverUIElement())
        {
            // UI touches are handled by the UI, and multi-touch starts the 0.5 s scroll block in
            // the coroutine overload of BlockTouch.
            return;
        }
        //多点屏蔽
        if (gesture.touchCount > 1)
        {
            // A multi-touch blocks scrolling for 0.5 s so that a two-finger order does not also
            // pan the view; scrolling already blocked stays blocked.
            if (canScroll)
                StartCoroutine(BlockTouch(0.5f));
            return;
        }
        
        //检测背景手势
        if (!canScroll)
            return;
     
        // Ignores touches in the bottom band of limitY pixels.
        if (gesture.position.y < limitY)
            return;

        // A drag to the right moves the target left: a delta of 10 pixels at scrollSpeed 0.5
        // lowers m_Offset by 5.
        m_Offset -= gesture.deltaPosition.x *scrollSpeed;

    }
}
