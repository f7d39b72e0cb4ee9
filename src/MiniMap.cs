/*
 * Tracks every reported troop's transform and, once per second, turns each world x position into a
 * minimap x and hands the point arrays to MeshTest._instance.DrawPoints. Troops enter and leave
 * per-team dictionaries through BaseBody's add and remove events, split into ground and sky sets.
 * Start derives the world span and the scale and offset shared by the refresh loop, the view-frame
 * tracking in Update and the tap handler, which maps a minimap tap back to a world x and pans
 * ModelCamera there. The repeating refresh stops when the game ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class MiniMap : MonoBehaviour
{
    private ArrayList pointList;

    public Transform lEdge;
    public Transform rEdge;
    public RectTransform positionRect;
    public float mapWidth; //小地图实际的大小
    private float mapHeight;
    public float miniWidth;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static MiniMap _instance;
   
    //地图实际坐标和小地图坐标换算
    

    public Dictionary<int, Transform> teamATrans;
    /// <summary>
    /// Keyed by GameObject instance ID; the *2 dictionaries hold bodies that carried SKY_TAG when
    /// they were added, the others hold the rest.
    /// </summary>
    public Dictionary<int, Transform> teamBTrans;
    public Dictionary<int, Transform> teamATrans2;
    public Dictionary<int, Transform> teamBTrans2;
    public Dictionary<int, Transform> baseTrans;
    private float miniX;
    public float teamAx, teamBx;
    /// <summary>
    /// One write cursor shared by every loop in RefreshMiniMap, reset to 0 before each loop.
    /// </summary>
    private int index;
    private float miniScale, miniOffset;

    /// <summary>
    /// Y values written into the point arrays: ground units get mini_Y_TERRAIN, sky units
    /// mini_Y_SKY, and units outside teamAx..teamBx get mini_OUT_OF_RANGE.
    /// </summary>
    public static float mini_Y_TERRAIN = -20;
    private float mini_Y_SKY = 20;
    public static float mini_OUT_OF_RANGE = -1;
    private Transform _btn_map_touch;

    public Camera uiCamera;
    private Transform mainCameraTrans;
    private float lastHighlightTime;
    /// <summary>
    /// Unity runs Awake before OnEnable, so the dictionaries exist before the troop events
    /// subscribed there can fire. The first refresh runs one second later and then every second.
    /// </summary>
    void Awake()
    {
        _instance = this;
        _instance.teamATrans = new Dictionary<int, Transform>();
        _instance.teamBTrans = new Dictionary<int, Transform>();
        _instance.teamATrans2 = new Dictionary<int, Transform>();
        _instance.teamBTrans2 = new Dictionary<int, Transform>();
        _instance.baseTrans = new Dictionary<int, Transform>();
        InvokeRepeating("RefreshMiniMap", 1, 1f);
    }

    void Start()
    {
        mainCameraTrans = Camera.main.transform;

        // Requires TeamA and TeamB to exist by the time Start runs. miniScale and miniOffset stay 0
        // until this runs, so every dot lands on lEdge before then.
        teamAx = TeamA.Instance.transform.position.x;
        teamBx = TeamB.Instance.transform.position.x;
        // The span is widened by half of Constant.BORN_X_ADD on each side, truncated to int; if it
        // were 25, each side would move by 12.
        teamAx -= (int)(Constant.BORN_X_ADD * 0.5f);
        teamBx += (int)(Constant.BORN_X_ADD * 0.5f);

        //小地图的宽度是固定的
        miniWidth = rEdge.localPosition.x - lEdge.localPosition.x;
        //小地图实际的大小
        mapWidth = teamBx - teamAx;

        //用在坐标换算中
        miniScale = miniWidth / mapWidth;
        // Precomputed so a world x maps to the minimap as x * miniScale - miniOffset + lEdge.localPosition.x.
        // For example, with teamAx 0, mapWidth 1000 and miniWidth 200, a unit at x 500 lands 100
        // units right of lEdge.
        miniOffset = teamAx * miniScale;
    }
    void OnEnable()
    {
        BaseBody.OnTroopAdded += BaseBody_OnTroopAdded;
        BaseBody.OnTroopRemoved += BaseBody_OnTroopRemoved;

        EasyTouch.On_SimpleTap += EasyTouch_On_SimpleTap;

        GameManager.OnGameEnd += GameManager_OnGameEnd;
    }
    void GameManager_OnGameEnd(bool ifWin)
    {
        CancelInvoke("RefreshMiniMap");
    }

    void OnDisable()
    {
        BaseBody.OnTroopAdded -= BaseBody_OnTroopAdded;
        BaseBody.OnTroopRemoved -= BaseBody_OnTroopRemoved;

        EasyTouch.On_SimpleTap -= EasyTouch_On_SimpleTap;

        GameManager.OnGameEnd -= GameManager_OnGameEnd;
    }
    void Update()
    {
        //根据相机位置修改小地图视野框
        float cameraX = Camera.main.transform.position.x;
        // Fraction of the span the camera has crossed, shifted so mid-span gives 0: with mapWidth
        // 1000, miniWidth 200 and the camera 250 past teamAx, posX is (0.25 - 0.5) * 200 = -50.
        float posX = (((cameraX - teamAx) / mapWidth) - 0.5f) * miniWidth;
        positionRect.anchoredPosition = Vector2.right * posX;

    }
    //点击切换相机到指定位置 
    void EasyTouch_On_SimpleTap(Gesture gesture)
    {
        //判断点击的物体
        if (gesture.pickedObject == gameObject)
        {
           
           float tapX;
          
           // The inverse of the refresh mapping, using the edges' world positions in the UI
           // camera's space: a tap halfway between lEdge and rEdge gives teamAx + mapWidth / 2 as
           // the camera target.
           Vector3 posInMap = uiCamera.ScreenToWorldPoint(gesture.position); 
           tapX=posInMap.x;

            float mapX = ((tapX - lEdge.position.x) / (rEdge.position.x - lEdge.position.x)) * mapWidth + teamAx;
            ModelCamera.Instance.MoveX(mapX);
        }
    }

    void EasyTouch_On_DragEnd(Gesture gesture)
    {

        if (gesture.pickedObject == gameObject)
        {
            
        }
    }
    void EasyTouch_On_DragStart(Gesture gesture)
    {

        if (gesture.pickedObject == gameObject)
        {

        }
    }

    /// <summary>
    /// Dictionary.Add throws on a key already present, so each body can be reported only once
    /// before it is removed.
    /// </summary>
    void BaseBody_OnTroopAdded(BaseBody body)
    {
        if (body.__ifA)
        {
            if (body.tag == BaseData.SKY_TAG)
            {
                teamATrans2.Add(body.gameObject.GetInstanceID(), body.__transform);
            }
            else
            {
                teamATrans.Add(body.gameObject.GetInstanceID(), body.__transform);
            }
        }
        else
        {
            if (body.tag == BaseData.SKY_TAG)
            {
                teamBTrans2.Add(body.gameObject.GetInstanceID(), body.__transform);
            }
            else
            {
                teamBTrans.Add(body.gameObject.GetInstanceID(), body.__transform);               
            }
        }
    }
    void BaseBody_OnTroopRemoved(BaseBody body)
    {


        // The ground dictionary is checked before the sky one; an ID found in neither is ignored.
        if (body.__ifA)
        {

            if (teamATrans.ContainsKey(body.gameObject.GetInstanceID()))
                teamATrans.Remove(body.gameObject.GetInstanceID());
            else if (teamATrans2.ContainsKey(body.gameObject.GetInstanceID()))
                teamATrans2.Remove(body.gameObject.GetInstanceID());
        }
        else
        {
            if (teamBTrans.ContainsKey(body.gameObject.GetInstanceID()))
                teamBTrans.Remove(body.gameObject.GetInstanceID());
            else if (teamBTrans2.ContainsKey(body.gameObject.GetInstanceID()))
                teamBTrans2.Remove(body.gameObject.GetInstanceID());
        }

    }

    void OnDestroy()
    {
        teamATrans.Clear();
        teamBTrans.Clear();
        teamATrans2.Clear();
        teamBTrans2.Clear();
        baseTrans.Clear();

        baseTrans = null;
        teamATrans = null;
        teamBTrans = null;
        teamATrans2 = null;
        teamBTrans2 = null;
        _instance = null;
    }
    //刷新士兵小圆点位置
    void RefreshMiniMap()
    {
        // Nothing is drawn until MeshTest._instance exists; the repeat simply tries again a second
        // later.
        if (MeshTest._instance == null)
        {
            return;
        }
        // Arrays are sized from Count, but destroyed transforms are skipped without advancing
        // index, so their slots stay at the end as (0, 0).
        Vector2[] teamAPoints = new Vector2[teamATrans.Count];
        Vector2[] teamBPoints = new Vector2[teamBTrans.Count];

        Vector2[] teamAPoints2 = new Vector2[teamATrans2.Count];
        Vector2[] teamBPoints2 = new Vector2[teamBTrans2.Count];
        Vector2[] baseItemPoints = new Vector2[baseTrans.Count];
        //TeamA
        index = 0;
        foreach (Transform item in teamATrans.Values)
        {
            if (item == null)
            {                
                continue;
            }          
            miniX = item.position.x * miniScale - miniOffset + lEdge.localPosition.x;            
            teamAPoints[index].x = miniX;
            // The x is not clamped; a unit beyond the span is marked only through its y value.
            if (item.position.x > teamBx || item.position.x < teamAx)
                teamAPoints[index].y = mini_OUT_OF_RANGE;
            else
                teamAPoints[index].y = mini_Y_TERRAIN;
            index++;
        }
        //TeamB
        index = 0;
        foreach (Transform item in teamBTrans.Values)
        {
            if (item == null)
            {                
                continue;
            }       
            miniX = item.position.x * miniScale - miniOffset + lEdge.localPosition.x;
            teamBPoints[index].x = miniX;
            if (item.position.x > teamBx || item.position.x < teamAx)
                teamBPoints[index].y = mini_OUT_OF_RANGE;
            else
                teamBPoints[index].y = mini_Y_TERRAIN;

            index++;
        }
        //TeamA2
        index = 0;
        foreach (Transform item in teamATrans2.Values)
        {
            if (item == null)
            {
                continue;
            }
            miniX = item.position.x * miniScale - miniOffset + lEdge.localPosition.x;
            teamAPoints2[index].x = miniX;
            if (item.position.x > teamBx || item.position.x < teamAx)
                teamAPoints2[index].y = mini_OUT_OF_RANGE;
            else
            {
                // The tag is read again at refresh time, so a unit in the sky dictionary whose tag
                // has changed is drawn at terrain height.
                if (item.tag == BaseData.SKY_TAG)
                {
                    teamAPoints2[index].y = mini_Y_SKY;
                }
                else
                {
                    teamAPoints2[index].y = mini_Y_TERRAIN;
                }
            }
            index++;
        }
        //TeamB2
        index = 0;
        foreach (Transform item in teamBTrans2.Values)
        {
            if (item == null)
            {
                continue;
            }
            miniX = item.position.x * miniScale - miniOffset + lEdge.localPosition.x;
            teamBPoints2[index].x = miniX;
            if (item.position.x > teamBx || item.position.x < teamAx)
                teamBPoints2[index].y = mini_OUT_OF_RANGE;
            else
            {
                if (item.tag == BaseData.SKY_TAG)
                {
                    teamBPoints2[index].y = mini_Y_SKY;
                }
                else
                {
                    teamBPoints2[index].y = mini_Y_TERRAIN;
                }
            }

            index++;
        }
        //Base 
        index = 0;
        foreach (Transform item in baseTrans.Values)
        {
            if (item == null)
            {
                continue;
            }
            miniX = item.position.x * miniScale - miniOffset + lEdge.localPosition.x;
            baseItemPoints[index].x = miniX;                     
            // Base points carry BaseCamp.direction + 1 in y instead of a height, so each base
            // transform needs a BaseCamp component.
            baseItemPoints[index].y = item.GetComponent<BaseCamp>().direction + 1;
            index++;
        }
        //画圆点
        MeshTest._instance.DrawPoints(teamAPoints, teamBPoints, teamAPoints2, teamBPoints2, baseItemPoints);
    }
    public void BlockMiniMap(bool ifBlock)
    {       
    }
    /// <summary>
    /// Calls HelpTeammate on each team B body, ground or sky, whose x lies strictly less than 80
    /// world units from pos.x; y and z are ignored, and entries without a BaseBody are skipped.
    /// </summary>
    public void TeammateNeedHelpAtPoint(Vector3 pos)
    {
        int _range = 80;
        foreach (KeyValuePair<int, Transform> entry in teamBTrans)
        {
            BaseBody _body = entry.Value.GetComponent<BaseBody>();
            if (_body != null)
            {
                Vector3 bodyPos = _body.transform.position;
                if (Mathf.Abs(bodyPos.x - pos.x) < _range)
                {
                    _body.HelpTeammate();
                }
            }
        }
      
        foreach (KeyValuePair<int, Transform> entry in teamBTrans2)
        {
            BaseBody _body = entry.Value.GetComponent<BaseBody>();
            if (_body != null)
            {

                if (Mathf.Abs(_body.transform.position.x - pos.x) < _range)
                {
                    _body.HelpTeammate();
                }
            }
        }
    }
}
