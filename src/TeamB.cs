using UnityEngine;

/// <summary>
/// The computer's side, driven by the RobotAI on the same object; its base stands at its position.
/// </summary>
public class TeamB : BaseTeam
{
    public static TeamB Instance;
    public static ushort hitLayer;

    public override void InitTeam()
    {
        Instance = this;
        hitLayer = (ushort)BaseData.SCAN_LAYER_A;
        direction = false;
    }

    void Start()
    {
        GameObject baseObj = MakeObject("D1", GameController.Game.LevelData.baseLevel, direction, transform.position);
        baseObj.GetComponent<BaseD1>().OnD1Destroy += BaseD1_OnD1Destroy;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void BaseD1_OnD1Destroy()
    {
        GameController.Game.EndGame(true);
    }
}
