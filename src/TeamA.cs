using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's side: deployed troops are its children, and its base stands at its position.
/// </summary>
public class TeamA : BaseTeam
{
    public static TeamA Instance;
    public static ushort hitLayer;

    public int currentTeamSize
    {
        get { return GetComponentsInChildren<BaseBody>(true).Length; }
    }

    public int maxTeamSize
    {
        get { return PlayData.GetPopulation(); }
    }

    public override void InitTeam()
    {
        Instance = this;
        hitLayer = (ushort)BaseData.SCAN_LAYER_B;
        direction = true;
    }

    void Start()
    {
        GameObject baseObj = MakeObject("D1", GameController.Building.GetBuildingLevel(Constant.BUILDING_CENTER), direction, transform.position);
        baseObj.GetComponent<BaseD1>().OnD1Destroy += BaseD1_OnD1Destroy;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void BaseD1_OnD1Destroy()
    {
        GameController.Game.EndGame(false);
    }

    public bool IsTeamFull()
    {
        return currentTeamSize >= maxTeamSize;
    }

    /// <summary>
    /// A full team takes no one; otherwise the troop is spent from the saved team.
    /// </summary>
    public new string AddMember(string armyCode, string gameObjName, int level)
    {
        if (IsTeamFull())
        {
            return null;
        }
        GameController.Data.AddTeamData(armyCode, -1);
        return base.AddMember(armyCode, gameObjName, level);
    }

    /// <summary>
    /// Troops in a pillbox are inactive and still counted.
    /// </summary>
    public List<BaseBody> GetBodys()
    {
        return new List<BaseBody>(GetComponentsInChildren<BaseBody>(true));
    }

    public List<BaseBody> GetBodysAtPosWithRange(Vector3 pos, int range)
    {
        List<BaseBody> bodys = new List<BaseBody>();
        foreach (BaseBody body in GetComponentsInChildren<BaseBody>())
        {
            if (Vector2.Distance(body.transform.position, pos) <= range)
            {
                bodys.Add(body);
            }
        }
        return bodys;
    }

    public void TeamAMemeberGoOutCamp()
    {
        foreach (BaseBody body in GetComponentsInChildren<BaseBody>())
        {
            if (body.isInCamp)
            {
                body.StayInCamp(false, 0);
                body.ResetDirection(1);
            }
        }
    }
}
