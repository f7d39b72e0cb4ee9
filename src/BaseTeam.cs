/*
 * Manages one side's units. Awake runs the subclass's InitTeam and turns the attached
 * BoxCollider2D into a trigger. AddMember spawns a pooled unit from a Troop resource beside the
 * team and parents it under the team, and RemoveMember hands a unit back through SilentDestroy.
 * When a unit on layer A or B leaves the trigger, the team turns it to face the team's side if
 * needed and raises enermyEnter with the team's direction. The direction flag sets both the spawn
 * side and the facing units are expected to have.
 */
using UnityEngine;

/// <summary>
/// 队伍(负责对一个队伍的管理)
/// </summary>
public abstract class BaseTeam : MonoBehaviour
{
    /// <summary>
    /// 队伍典型的数据
    /// </summary>
    public ushort teamLayerVal;
    public byte teamLayer;

    /// <summary>
    /// 当前队伍的方向
    /// </summary>
    public bool direction;

    /// <summary>
    /// 事件
    /// </summary>
#region 事件
    public delegate void EnermyEnterEventHandler(bool direction, BaseBody body);

    public event EnermyEnterEventHandler enermyEnter;
#endregion

    public abstract void InitTeam();

    void Awake()
    {
        InitTeam();
        this.GetComponent<BoxCollider2D>().isTrigger = true;
    }

    /// <summary>
    /// 加入生命
    /// </summary>
    public string AddMember(string armyCode, string gameObjName, int level)
    {
        // With direction false, units spawn Constant.BORN_X_ADD to the right of the team; with
        // true, the same distance to the left.
        Vector3 spawnOffset = direction == false ? Vector3.right * Constant.BORN_X_ADD : -Vector3.right * Constant.BORN_X_ADD;//变化位置
        Vector3 spawnPos = transform.position + spawnOffset;

        var result = BaseTeam.MakeObject(armyCode, level, direction, spawnPos);
        if (result != null)
        {
            var body = result.GetComponent<BaseBody>();
            body.transform.parent = transform;

            if (gameObjName != null) { body.gameObject.name = gameObjName; }
            else { body.gameObject.name = body.gameObject.GetInstanceID().ToString(); }
        }
        // The returned name is the one passed in, or the instance ID as text when null was passed;
        // null means the prefab was not found.
        return result != null ? result.gameObject.name : null;
    }

    public static GameObject MakeObject(string _name, int _level, bool _direction, Vector3 _initPos)
    {
        GameObject ret = null;

        // Prefabs are looked up by code under the Troop resources folder; a missing prefab only
        // logs a warning and yields null.
        var prefab = Resources.Load("Troop/" + _name);
        if (prefab != null)
        {
            ret = ObjectPoolManager.createPooled(prefab as GameObject, _initPos, Quaternion.identity);
            var body = ret.GetComponent<BaseBody>();
            body.InitData(_name, _level, _direction);
        }
        else
        { Debug.LogWarning(_name + " not found..."); }

        return ret;
    }

    void AddSuper(string missleName, string gameObjName, int level, Vector3 tarPos, int teamDirection)
    {

    }

    /// <summary>
    /// 移除生命
    /// </summary>
    public void RemoveMember(BaseBody body)
    {
        body.SilentDestroy();
    }

    #region 碰撞
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.layer != BaseData.LAYER_VALUE_A && other.gameObject.layer != BaseData.LAYER_VALUE_B) { return; }
        var body = other.gameObject.GetComponent<BaseBody>();
        if (body != null)
        {
            // False expects a facing of -1 and true expects 1; a unit leaving with the other
            // facing is turned around by negating its direction.
            if (body.__direction != (direction == false ? -1 : 1))
            {
                body.ResetDirection(-body.__direction);
            }

            if (enermyEnter != null)
            {
                enermyEnter(direction, body);
            }
        }
    }
    #endregion

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1f, 0f, 0f, 0.5f); //披个红色保护罩
        Gizmos.DrawCube(transform.position , new Vector3(50,80, 1));//画胜利线的范围 
        
        Gizmos.color = Color.yellow;
        // The yellow line points 400 units toward the side the collider is offset to.
        if (this.GetComponent<BoxCollider2D>().offset.x > 0)
        {
            Gizmos.DrawLine(transform.position, transform.position + Vector3.right * 400);
        }
        else
        {
            Gizmos.DrawLine(transform.position , transform.position - Vector3.right * 400);
        }
    }
}
