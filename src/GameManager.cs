using System;
using System.Collections.Generic;
using UnityEngine;
using FullSerializer;

/// <summary>
/// The battle side of the game, on the GameController object. The battle scene starts a game with
/// StartGame; a destroyed base or the kill objective ends it with EndGame, which pays the rewards
/// and saves a won level. levelSelected is 1-based; the tutorial plays level 0 on level 1's data.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum DIRECTION
    {
        LEVEL,
        TUTORIAL
    }

    public static event Action OnGameStart;
    public static event Action<bool> OnGameEnd;

    public DIRECTION levelDirection;
    public string chapterSelected;
    public int levelSelected;
    public bool isVS;

    public float gold;
    public int exp;
    public int unitsKilled;
    public int unitsLost;
    public Dictionary<string, int> armyExpAdd = new Dictionary<string, int>();
    public Dictionary<string, int> armyKilled = new Dictionary<string, int>();

    // One flag per objective (kill, time, lost), as LevelPopup lists them.
    public bool[] missionsComplete = new bool[3];
    public int goldGet;
    public int expGet;
    public int petrolGet;

    private bool m_IsPlaying;
    private float m_StartTime;
    private LevelData m_VSLevelData;

    /// <summary>
    /// A versus battle has no level, so it plays on LevelData's defaults.
    /// </summary>
    public LevelData LevelData
    {
        get
        {
            if (isVS)
            {
                if (m_VSLevelData == null)
                {
                    m_VSLevelData = ScriptableObject.CreateInstance<LevelData>();
                }
                return m_VSLevelData;
            }
            return GameController.Data.GetLevelData(chapterSelected, Mathf.Max(levelSelected, 1));
        }
    }

    void OnEnable()
    {
        BaseBody.OnTroopRemoved += BaseBody_OnTroopRemoved;
    }

    void OnDisable()
    {
        BaseBody.OnTroopRemoved -= BaseBody_OnTroopRemoved;
    }

    public void StartGame()
    {
        gold = 0;
        exp = 0;
        unitsKilled = 0;
        unitsLost = 0;
        armyExpAdd.Clear();
        armyKilled.Clear();
        m_StartTime = Time.time;
        m_IsPlaying = true;

        if (OnGameStart != null)
        {
            OnGameStart();
        }
        TeamB.Instance.GetComponent<RobotAI>().Init(isVS ? NetdataManager.VSUser : GetLevelUser());
    }

    /// <summary>
    /// The computer side of a level: the enemy codes of its groups, at the level's base level.
    /// </summary>
    private UserData GetLevelUser()
    {
        LevelData data = LevelData;
        Dictionary<string, TeamSaveData> team = new Dictionary<string, TeamSaveData>();
        foreach (string group in data.enermyGroups)
        {
            foreach (string code in group.Split(','))
            {
                if (!team.ContainsKey(code))
                {
                    team.Add(code, new TeamSaveData(code, 1));
                }
            }
        }
        fsData teamData;
        new fsSerializer().TrySerialize(team, out teamData);

        Dictionary<string, object> user = new Dictionary<string, object>();
        user.Add("objectId", chapterSelected + "-" + levelSelected);
        user.Add("nickname", data.enermyName);
        user.Add("level", data.baseLevel);
        user.Add("techdata", "{}");
        user.Add("buildingdata", "{}");
        user.Add("teamdata", fsJsonPrinter.CompressedJson(teamData));
        return new UserData(user);
    }

    public void AddGold(float goldAdd)
    {
        gold += goldAdd;
    }

    public void AddExp(int expAdd)
    {
        exp += expAdd;
    }

    /// <summary>
    /// Only the player's own teams gain exp, so turrets and bases are left out.
    /// </summary>
    public void AddArmyExp(string armyCode, int expAdd)
    {
        if (!GameController.Data.teamDataDict.ContainsKey(armyCode))
        {
            return;
        }
        if (armyExpAdd.ContainsKey(armyCode))
        {
            armyExpAdd[armyCode] += expAdd;
        }
        else
        {
            armyExpAdd.Add(armyCode, expAdd);
        }
    }

    void BaseBody_OnTroopRemoved(BaseBody body)
    {
        if (!m_IsPlaying || body.__health > 0)
        {
            return;
        }
        if (body.__ifA)
        {
            unitsLost++;
            return;
        }
        unitsKilled++;
        if (armyKilled.ContainsKey(body.__armyCode))
        {
            armyKilled[body.__armyCode]++;
        }
        else
        {
            armyKilled.Add(body.__armyCode, 1);
        }
        if (!isVS && LevelData.killRequired > 0 && unitsKilled >= LevelData.killRequired)
        {
            EndGame(true);
        }
    }

    public void EndGame(bool ifWin)
    {
        if (!m_IsPlaying)
        {
            return;
        }
        m_IsPlaying = false;

        LevelData data = LevelData;
        missionsComplete[0] = ifWin && !isVS;
        missionsComplete[1] = missionsComplete[0] && Time.time - m_StartTime <= data.timeRequired;
        missionsComplete[2] = missionsComplete[0] && unitsLost <= data.lostRequired;

        goldGet = Mathf.FloorToInt(gold);
        expGet = exp;
        petrolGet = 0;
        int goldRobed = 0;
        int petrolRobed = 0;
        if (ifWin && isVS)
        {
            goldRobed = GetGoldRobed(NetdataManager.VSUser);
            petrolRobed = GetPetrolRobed(NetdataManager.VSUser);
            goldGet += goldRobed;
            petrolGet = petrolRobed;
            PlayData.AddRobGold(goldRobed);
            PlayData.AddRobPetrol(petrolRobed);
            PlayData.AddLeaderShip(Utils.GetVSWinLeadership((int)PlayData.Medal, (int)NetdataManager.VSUser.medal));
        }
        else if (ifWin)
        {
            goldGet += Utils.GetChapterLevelWinGold(chapterSelected, levelSelected, missionsComplete);
            expGet += Utils.GetChapterLevelWinExp(chapterSelected, levelSelected, missionsComplete);
            petrolGet = Utils.GetChapterLevelWinPetrol(chapterSelected, levelSelected);
            if (levelDirection == DIRECTION.LEVEL)
            {
                GameController.Data.UpdateLevelSaveData(chapterSelected, levelSelected, missionsComplete[0], missionsComplete[1], missionsComplete[2]);
                GameController.Data.UnlockNextLevel(chapterSelected, levelSelected);
            }
        }
        PlayData.AddGold(goldGet);
        PlayData.AddPetrol(petrolGet);
        PlayData.AddExp(expGet);

        if (OnGameEnd != null)
        {
            OnGameEnd(ifWin);
        }
        if (isVS)
        {
            // The opponent's battle log reads "petrol,gold" lost.
            GameController.NetData.AddNewsFeed(NetdataManager.VSUser.uid, NetdataManager.VSUser.nickName, NetdataManager.VSUser.avatar,
                NetdataManager.NewsFeedType.VS, petrolRobed + "," + goldRobed);
        }
        GameController.NetData.SaveData();
    }

    /// <summary>
    /// A versus win takes a tenth of the opponent's gold and a tenth of their petrol.
    /// </summary>
    public int GetGoldRobed(UserData user)
    {
        return Mathf.RoundToInt(user.gold * 0.1f);
    }

    public int GetPetrolRobed(UserData user)
    {
        return Mathf.RoundToInt(user.petrol * 0.1f);
    }

    public void BackToBase()
    {
        isVS = false;
        levelDirection = DIRECTION.LEVEL;
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }
}
