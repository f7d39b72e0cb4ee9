/*
 * Holds the player's profile, currency balances and play statistics in one scene singleton, and
 * loads and saves them as a single encrypted JSON string in a local file. Static properties and
 * Add methods read and change the values through the instance set in Awake; currency, experience
 * and leadership are kept encoded and decoded on every read. SaveData and LoadData move data
 * between the file and this object through ExportData and ImportData, which also copy the
 * dictionaries and task indexes held by GameController.Data. ImportNetData fills the same state
 * from a LeanCloud user record instead. Events for game end, UI start and purchases update the
 * statistics, the login streak and the purchase list.
 */
using UnityEngine;
using System.IO;

using System.Security.Cryptography;
using System;
using LeanCloud;
using System.Collections.Generic;
using I2.Loc;
using FullSerializer;

/// <summary>
/// Unity component meant to exist once; the static members are usable only after its Awake has run.
/// </summary>
public class PlayData : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; every static property and Add method reads through it, so any use before Awake
    /// throws a NullReferenceException.
    /// </summary>
    public static PlayData inst;
    string m_ParseUserId;
    string m_Password;
    string m_NickName;
    /// <summary>
    /// These three hold the encoded form from Utils.encode; read and write them only through
    /// Petrol, Gold and Gems, never directly.
    /// </summary>
    int m_Petrol;
    int m_Gold;
    int m_Gems;

    int m_exp;

    /// <summary>
    /// Encoded like the currencies; use the Leadership property.
    /// </summary>
    int m_leadership;
    int m_rank;
    string m_udid;
    public bool m_isRated = false;
    string m_lastGameVersion;
    /// <summary>
    /// These statistics are static rather than per-instance, yet are written to and read from the
    /// save in ExportData, ImportData and ImportNetData.
    /// </summary>
    public static int TotalCampaignTimes = 0;
    public static int CampaignWinTimes = 0;
    public static int TotalVSTimes = 0;
    public static int VSWinTimes = 0;
    public static int SlotCount = 0;
    public static int TodayVSTimes = 0;

    int m_launchedTimes;
    /// <summary>
    /// -1 after InitData marks a player who has never passed through RefreshLoginDays; 0 and above
    /// count days with a login.
    /// </summary>
    int m_LoginDays;
    int m_avatar;
    /// <summary>
    /// Running totals of currency spent, raised only by the negative branches of AddGold, AddGems
    /// and AddPetrol.
    /// </summary>
    int m_PetrolUsed;
    int m_GoldUsed;
    int m_GemsUsed;
    /// <summary>
    /// Totals of resources taken from other players; changed by the setters and by AddRobGold and
    /// AddRobPetrol, and never touch the balances themselves.
    /// </summary>
    int m_PetrolRobed;
    int m_GoldRobed;

    string nowGameVersion;

    /// <summary>
    /// Raised one step at a time by AddLeaderShip; its integer value also drives GetPopulation.
    /// </summary>
    MEDAL m_Medal;

    #region properties
    /// <summary>
    /// The setter encodes, so each read or write of a balance passes through Utils.decode or
    /// Utils.encode.
    /// </summary>
    public static int Gems
    {
        get { return Utils.decode(inst.m_Gems); }
        set { inst.m_Gems = Utils.encode(value); }
    }

    public static int Gold
    {
        get { return Utils.decode(inst.m_Gold); }
        set { inst.m_Gold = Utils.encode(value); }
    }

    public static int Petrol
    {
        get { return Utils.decode(inst.m_Petrol); }
        set { inst.m_Petrol = Utils.encode(value); }
    }

    public static int Exp
    {
        get { return Utils.decode(inst.m_exp); }
        set { inst.m_exp = Utils.encode(value); }
    }

    /// <summary>
    /// Experience needed to leave the current level; AddExp levels up once Exp is above this value,
    /// so Exp is cumulative and never reset on level up.
    /// </summary>
    public static int Max_Exp
    {
        get { return Utils.GetMaxEXP(Level); }
    }

    /// <summary>
    /// Threshold of the previous level, so Prev_Exp to Max_Exp is the range of Exp within the
    /// current level.
    /// </summary>
    public static int Prev_Exp
    {
        get { return Utils.GetMaxEXP(Level - 1); }
    }

    /// <summary>
    /// Stored plain, unlike Exp; changed by AddExp, InitData and the two import methods.
    /// </summary>
    public static int Level
    {
        get { return inst.m_level; }
    }

    public static int LoginDays
    {
        get { return inst.m_LoginDays; }
    }

    /// <summary>
    /// 替代deviceuniquidentifier 作为玩家的id保存
    /// </summary>
    public static string UDID
    {
        // Resolves once and caches: the in-memory value, then the "udid" PlayerPrefs entry, then
        // the device identifier.
        get
        {
            if (string.IsNullOrEmpty(inst.m_udid))
            {
                if (PlayerPrefs.HasKey("udid"))
                {
                    inst.m_udid = PlayerPrefs.GetString("udid");
                }

                if (string.IsNullOrEmpty(inst.m_udid))
                {
                    inst.m_udid = SystemInfo.deviceUniqueIdentifier;
                }
            }
            return inst.m_udid;
        }
    }

    /// <summary>
    /// 唯一的登陆凭证
    /// </summary>
    public static string Password
    {
        // Without a stored password it returns a new Utils.CreatePassword(0) result without
        // keeping it in m_Password.
        get
        {
            if (string.IsNullOrEmpty(inst.m_Password))
            {
                return Utils.CreatePassword(0);
            }
            else
            {
                return inst.m_Password;
            }
        }
    }

    public static string ParseUserID
    {
        get { return inst.m_ParseUserId; }
        set { inst.m_ParseUserId = value; }
    }

    public static int LaunchedTimes
    {
        get { return inst.m_launchedTimes; }
    }

    public static string NickName
    {
        get { return inst.m_NickName; }
        set { inst.m_NickName = value; }
    }

    public static int Leadership
    {
        get { return Utils.decode(inst.m_leadership); }
        set { inst.m_leadership = Utils.encode(value); }
    }

	public static int Rank
	{
		get{return inst.m_rank;}
	}

    public static MEDAL Medal
    {
        get { return inst.m_Medal; }
    }

    public static int GoldUsed
    {
        get { return inst.m_GoldUsed; }
    }

    public static int GemsUsed
    {
        get { return inst.m_GemsUsed; }
    }

    public static int PetrolUsed
    {
        get { return inst.m_PetrolUsed; }
    }

    public static int GoldRobed
    {
        get { return inst.m_GoldRobed; }
        set { inst.m_GoldRobed = value; }
    }

    public static int PetrolRobed
    {
        get { return inst.m_PetrolRobed; }
        set { inst.m_PetrolRobed = value; }
    }

    public static int Avatar
    {
        get { return inst.m_avatar; }
        set { inst.m_avatar = value; }
    }

    /// <summary>
    /// Returns the live list, so callers that add to it change what ExportData saves.
    /// </summary>
    public static List<string> IAPList
    {
        get { return inst.m_IAPList; }
    }

    #endregion

    #region EVENT

    /// <summary>
    /// The add events pass the new total first and the signed change second, e.g. (70, -30) after
    /// spending 30 of 100 gold.
    /// </summary>
    public static event Action<int, int> OnGoldAdd;

    public static event Action<int, int> OnGemsAdd;

    public static event Action<int, int> OnPetrolAdd;

    public static event Action<int, int> OnLeadershipAdd;

    public static event Action OnPriceAdd;

    public static event Action<int, int> OnExpAdd;

    public static event Action<int> OnLevelUp;

    public static event Action<MEDAL> OnMedalUp;

    #endregion

    /// <summary>
    /// Plain level value; starts at 1 for a new player.
    /// </summary>
    int m_level = 1;
    bool m_IsSoundOn = true;

    /// <summary>
    /// The list for IAP ids; it can be replaced wholesale by ImportData or ImportNetData.
    /// </summary>
    [SerializeField]
    List<string> m_IAPList = new List<string>();

    /// <summary>
    /// Assigning inst here is what makes the static API usable.
    /// </summary>
    void Awake()
    {
        inst = this;
    }

    void Start()
    {
    }

    /// <summary>
    /// The handlers are on static events, so they are removed again in OnDisable to keep a disabled
    /// or destroyed instance from receiving them.
    /// </summary>
    void OnEnable()
    {
        GameManager.OnGameEnd += GameManager_OnGameEnd;
        OutGameUIManager.OnUIInited += OutGameUIManager_OnUIInited;
        IAPManager.OnPurchaseSuccess += IAPManager_OnPurchaseSuccess;
    }

    /// <summary>
    /// Appends each reported id, duplicates included; it reaches disk only on the next SaveData.
    /// </summary>
    void IAPManager_OnPurchaseSuccess(string obj)
    {
        m_IAPList.Add(obj);
    }

    /// <summary>
    /// Runs each time the out-of-game UI reports it is ready, which is where login days and daily
    /// rewards are evaluated.
    /// </summary>
    void OutGameUIManager_OnUIInited()
    {
        RefreshLoginDays();
    }

    void OnDisable()
    {
        GameManager.OnGameEnd -= GameManager_OnGameEnd;
        OutGameUIManager.OnUIInited -= OutGameUIManager_OnUIInited;
        IAPManager.OnPurchaseSuccess -= IAPManager_OnPurchaseSuccess;
    }

    /// <summary>
    /// 保存进度到本地磁盘
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // Unity passes true when the app goes to the background, so the save runs on leaving and
        // not on return.
        if (pauseStatus)
        {
            SaveData();
        }
    }

    /// <summary>
    /// Saves again on quit because a pause is not guaranteed before the process ends.
    /// </summary>
    void OnApplicationQuit()
    {
        SaveData();
    }

    /// <summary>
    /// Starts with a slash because it is appended straight to Application.persistentDataPath.
    /// </summary>
    const string fileName = "/Data.dat";

    #region SAVE_RELATED

    /// <summary>
    /// Writes the whole state as one length-prefixed string with BinaryWriter.Write(string), which
    /// LoadData reads back with ReadString.
    /// </summary>
    public void SaveData()
    {
        Debug.Log("SaveLocalData()");

        string path = Application.persistentDataPath + fileName;

        FileStream fs = null;
        BinaryWriter writer = null;

        try
        {
            // FileMode.Create empties an existing file as soon as the stream opens, before
            // ExportData has produced the new contents.
            fs = new FileStream(path, FileMode.Create);

            writer = new BinaryWriter(fs);

            writer.Write(ExportData());
        }
        catch (Exception e)
        {
            // Any exception from opening the file or building the export ends the method here, so
            // lastSaveTime keeps its older value.
            Debug.Log(e);
            return;
        }
        finally
        {
            if (fs != null)
                fs.Close();

            if (writer != null)
                writer.Close();
        }

		// Only a completed write moves this time, which RefreshLoginDays uses as the reference for
		// new days.
		GameController.Data.lastSaveTime = DateTime.Now;


    }

    /// <summary>
    /// Fills this object from the save file; a missing file or a read error falls back to InitData,
    /// and a string that cannot be decrypted or parsed is handled inside ImportData.
    /// </summary>
    public void LoadData()
    {
        Debug.Log("LoadLocalData()");
        string path = Application.persistentDataPath + fileName;

        FileInfo info = new FileInfo(path);

        // First run: no file means defaults, and nothing is written until the next save.
        if (!info.Exists)
        {
            Debug.Log("Init New Player");
            InitData();
            return;
        }

        BinaryReader reader = null;
        FileStream fs = null;

        try
        {
            fs = new FileStream(path, FileMode.Open);

            reader = new BinaryReader(fs);

            string data = reader.ReadString();
            // Closed before ImportData, which overwrites a file it cannot parse.
            fs.Close();

            ImportData(data);
        }
        catch (Exception e)
        {
            // A failed read starts from defaults but does not write them, so the damaged file
            // stays in place until the next SaveData.
            Debug.LogError("Load Error " + e.Message);
            InitData();
            if (fs != null)
                fs.Close();

            if (reader != null)
                reader.Close();
        }
        finally
        {
            if (fs != null)
                fs.Close();

            if (reader != null)
                reader.Close();
        }
    }

	/// <summary>
	/// Removes only the file; the "udid" PlayerPrefs entry written by ExportData survives, so a
	/// cleared player keeps the same UDID.
	/// </summary>
	public static void ClearLocalSave()
	{
		string path = Application.persistentDataPath + fileName;

		FileInfo info = new FileInfo(path);

		if (info.Exists)
		{
			System.IO.File.Delete(path);
			Debug.Log("Clear Save Success");
		}
		else
		{
			Debug.LogWarning("Save Not Exists");
		}
	}

    /// <summary>
    /// Resets only the fields assigned here; nickname, medal, statistics, purchase list and the
    /// GameController.Data dictionaries keep whatever they held.
    /// </summary>
    public void InitData()
    {
		Gold = Constant.INIT_GOLD;
		Gems = Constant.INIT_GEMS;
		Petrol = Constant.INIT_PETROL;
        Exp = 0;
        Leadership = 0;
        m_level = 1;
        m_isRated = false;
        m_launchedTimes = 0;
        // -1 makes the next RefreshLoginDays treat the player as new and give no reward on that
        // call.
        m_LoginDays = -1;
        m_ParseUserId = null;

        // Prefers the stored PlayerPrefs id so a reset player keeps the id from the earlier save.
        if (PlayerPrefs.HasKey("udid"))
        {
            m_udid = PlayerPrefs.GetString("udid");
        }
        else
        {
            m_udid = SystemInfo.deviceUniqueIdentifier;
        }

    }

	/// <summary>
	/// Shared by ExportData and ImportData; ImportNetData creates its own instance.
	/// </summary>
	static readonly FullSerializer.fsSerializer _serializer = new FullSerializer.fsSerializer();

    /// <summary>
    /// Copies this object's fields, the static statistics and the GameController.Data state into a
    /// SaveData, serializes it to compressed JSON and returns the encrypted text.
    /// </summary>
    public string ExportData()
    {
        // Writes the id to PlayerPrefs on every export, so it outlives the data file and takes
        // priority on the next import.
        PlayerPrefs.SetString("udid", m_udid);
        PlayerPrefs.Save();

        fsData serializedData;
        SaveData savedata = new SaveData();

        savedata.Exp = Exp;
        savedata.NickName = NickName;
        savedata.Level = Level;
        savedata.Gold = Gold;
        savedata.Gems = Gems;
        savedata.Petrol = Petrol;
        savedata.Udid = m_udid;

		savedata.TaskPlayerIndex = GameController.Data.TaskPlayerIndex;
        savedata.TutorialIndex = GameController.Data.TutorialIndex;
        savedata.GoldUsed = m_GoldUsed;
        savedata.GemsUsed = m_GemsUsed;
        savedata.PetrolUsed = m_PetrolUsed;
        savedata.Leadership = Leadership;
        savedata.GoldRobed = m_GoldRobed;
        savedata.PetrolRobed = m_PetrolRobed;
        savedata.Avatar = m_avatar;
        savedata.Medal = (int)m_Medal;
        // Stores the same list object, not a copy.
        savedata.iapList = m_IAPList;
        savedata.ParseUserID = PlayData.ParseUserID;
        // Goes through the property, so a player without a stored password gets a freshly created
        // one in the save.
        savedata.Password = PlayData.Password;
        savedata.lastSaveTime = System.DateTime.Now;
        savedata.IsRated = m_isRated;
        savedata.LaunchedTimes = m_launchedTimes;
        savedata.LoginDays = m_LoginDays;
        savedata.IsSoundOn = m_IsSoundOn;
        savedata.VSWinTimes = VSWinTimes;
        savedata.TotalVSTimes = TotalVSTimes;
        savedata.TodayVSTimes = TodayVSTimes;
        savedata.CampaignWinTimes = CampaignWinTimes;
        savedata.TotalCampaignTimes = TotalCampaignTimes;

        savedata.nextSlotsFreeTime = SlotsBox.nextFreeTime;
        savedata.buildingDataDict = GameController.Data.buildingDataDict;
        savedata.teamDataDict = GameController.Data.teamDataDict;
        savedata.factoryDataDict = GameController.Data.factoryDataDict;
        savedata.levelDataDict = GameController.Data.levelSaveDataDict;
        savedata.techSaveDataDict = GameController.Data.techSaveDataDict;
        savedata.chapterRewardDict = GameController.Data.chapterRewardDict;
        savedata.TaskPlayerIndex = GameController.Data.TaskPlayerIndex;
        savedata.TaskBuildingIndex = GameController.Data.TaskBuildingIndex;
        savedata.TaskTechIndex = GameController.Data.TaskTechIndex;
        savedata.TaskMissionIndex = GameController.Data.TaskMissionIndex;
        savedata.TaskMedalIndex = GameController.Data.TaskMedalIndex;
		savedata.AchievementIndex = GameController.Data.AchievementIndex;
		savedata.TDayCollectCompleteTime = GameController.Data.TDayCollectCompleteTime;
        savedata.TDayVSCompleteTime = GameController.Data.TDayVSCompleteTime;
        savedata.TDayGemsCompleteTime = GameController.Data.TDayGemsCompleteTime;
        savedata.TDayMissionCompleteTime = GameController.Data.TDayMissionCompleteTime;
        savedata.lastReadNewsFeedDataTime = GameController.NetData.lastReadNewsFeedDataTime;
	    savedata.lastWheelRefreshTime = GameController.Data.lastWheelRefreshTime;
        // AssertSuccessWithoutWarnings turns a failed or warned serialization into an exception,
        // which SaveData catches and logs.
        _serializer.TrySerialize(savedata,out serializedData).AssertSuccessWithoutWarnings();

        string data = fsJsonPrinter.CompressedJson(serializedData);				
		// The same Constant.KEY must be used by ImportData's PassportDecrypt for the file to load.
		data = Utils.PassportEncrypt(data, Constant.KEY);

        return data;
    }
    /// <summary>
    /// Reverses ExportData: decrypts, parses and copies the values back; any failure inside the try
    /// resets to defaults and overwrites the file with them.
    /// </summary>
    public void ImportData(string data)
    {
        // Runs outside the try, so an exception from decryption reaches LoadData's catch instead
        // of the reset-and-save path below.
        data = Utils.PassportDecrypt(data, Constant.KEY);

        try
        {
            fsData serializeData = fsJsonParser.Parse(data);
            object deserialized = null;
            _serializer.TryDeserialize(serializeData, typeof(SaveData), ref deserialized).AssertSuccessWithoutWarnings();

            SaveData saveData = (SaveData)deserialized;

			Debug.Log("ImportData ");

            // Id priority is PlayerPrefs, then the save's own Udid, then the device identifier
            // when both are empty.
            if (PlayerPrefs.HasKey("udid"))
            {
                m_udid = PlayerPrefs.GetString("udid");
            }
            else
            {
                m_udid = saveData.Udid;
            }

            if (string.IsNullOrEmpty(m_udid))
            {
                m_udid = SystemInfo.deviceUniqueIdentifier;
            }

            m_NickName = saveData.NickName;
            // These go through the properties so the values are stored encoded again.
            Gold = saveData.Gold;
            Gems = saveData.Gems;
            Petrol = saveData.Petrol;
            Exp = saveData.Exp;
            m_level = saveData.Level;
            m_isRated = saveData.IsRated;
            // Each successful load counts as one more launch, so a save written after three loads
            // holds 3 and the next load makes it 4.
            m_launchedTimes = saveData.LaunchedTimes + 1;
            m_LoginDays = saveData.LoginDays;
            m_lastGameVersion = saveData.gameVersion;

            m_Password = saveData.Password;
            m_ParseUserId = saveData.ParseUserID;
            m_GoldUsed = saveData.GoldUsed;
            m_GemsUsed = saveData.GemsUsed;
            m_PetrolUsed = saveData.PetrolUsed;
            Leadership = saveData.Leadership;
            m_GoldRobed = saveData.GoldRobed;
            m_PetrolRobed = saveData.PetrolRobed;
            m_IAPList = saveData.iapList;
            VSWinTimes = saveData.VSWinTimes;
            TotalVSTimes = saveData.TotalVSTimes;
            CampaignWinTimes = saveData.CampaignWinTimes;
            TotalCampaignTimes = saveData.TotalCampaignTimes;    
            TodayVSTimes = saveData.TodayVSTimes;

            SlotsBox.nextFreeTime = saveData.nextSlotsFreeTime;
            
			GameController.Data.TutorialIndex = saveData.TutorialIndex;
            GameController.Data.lastSaveTime = saveData.lastSaveTime;
			                                 
			GameController.Data.TDayCollectCompleteTime = saveData.TDayCollectCompleteTime;
			GameController.Data.TDayVSCompleteTime = saveData.TDayVSCompleteTime;
			GameController.Data.TDayGemsCompleteTime = saveData.TDayGemsCompleteTime;
			GameController.Data.TDayMissionCompleteTime = saveData.TDayMissionCompleteTime;

            GameController.NetData.lastReadNewsFeedDataTime = saveData.lastReadNewsFeedDataTime;
            GameController.Data.lastWheelRefreshTime = saveData.lastWheelRefreshTime;

            m_avatar = saveData.Avatar;
            m_Medal = (MEDAL)saveData.Medal;
            m_IsSoundOn = saveData.IsSoundOn;
            GameController.Data.teamDataDict = saveData.teamDataDict;
            GameController.Data.buildingDataDict = saveData.buildingDataDict;
            // Factory and tech data replace the current dictionaries only when present in the
            // save; the other dictionaries are replaced even with null.
            if (saveData.factoryDataDict != null)
            {
                GameController.Data.factoryDataDict = saveData.factoryDataDict;
            }
            if (saveData.techSaveDataDict != null)
            {
                GameController.Data.techSaveDataDict = saveData.techSaveDataDict;
            }
            GameController.Data.levelSaveDataDict = saveData.levelDataDict;
            GameController.Data.chapterRewardDict = saveData.chapterRewardDict;
            GameController.Data.TaskPlayerIndex = saveData.TaskPlayerIndex;
            GameController.Data.TaskBuildingIndex = saveData.TaskBuildingIndex;
            GameController.Data.TaskTechIndex = saveData.TaskTechIndex;
            GameController.Data.TaskMissionIndex = saveData.TaskMissionIndex;
            GameController.Data.TaskMedalIndex = saveData.TaskMedalIndex;
			GameController.Data.AchievementIndex = saveData.AchievementIndex;
        }
        catch (Exception e)
        {
            Debug.LogError("Import Player Data Error! " + e.Message);
            Debug.LogError(e.StackTrace);
            // The defaults are saved at once, replacing the unreadable file.
            InitData();
            SaveData();
        }
    }

    /// <summary>
    /// Overwrites local state from a LeanCloud user record; includeUserId decides whether the
    /// record's ObjectId becomes ParseUserID.
    /// </summary>
    public void ImportNetData(AVUser userNetData, bool includeUserId)
    {
        if (includeUserId)
        {
            m_ParseUserId = userNetData.ObjectId;
        }

        // Keys read without a ContainsKey check here and for the VS and campaign counts are
        // treated as always present in the record.
        m_NickName = userNetData.Get<string>("nickname");

        Exp = userNetData.Get<int>("exp");
        Petrol = userNetData.Get<int>("petrol");
        Gold = userNetData.Get<int>("gold");
        Gems = userNetData.Get<int>("gems");
        Exp = userNetData.Get<int>("exp");
        m_level = userNetData.Get<int>("level");
        m_launchedTimes = userNetData.Get<int>("launchedTimes");
        m_LoginDays = userNetData.Get<int>("logindays");

        // An iap value of the wrong shape is ignored, keeping the current purchase list.
        if(userNetData.ContainsKey("iap"))
        {
            try
            {
                m_IAPList = userNetData.Get<List<string>>("iap");
            }
            catch
            {
                
            }
        }

        // Optional keys: when a key is absent, the local value is left unchanged.
        if (userNetData.ContainsKey("goldused"))
        {
            m_GoldUsed = userNetData.Get<int>("goldused");
        }

        if (userNetData.ContainsKey("gemsused"))
        {
            m_GemsUsed = userNetData.Get<int>("gemsused");
        }

        if (userNetData.ContainsKey("petrolused"))
        {
            m_PetrolUsed = userNetData.Get<int>("petrolused");
        }

        if (userNetData.ContainsKey("goldrobed"))
        {
            m_GoldRobed = userNetData.Get<int>("goldrobed");
        }

        if (userNetData.ContainsKey("petrolrobed"))
        {
            m_PetrolRobed = userNetData.Get<int>("petrolrobed");
        }

        VSWinTimes = userNetData.Get<int>("vswintimes");

        TotalVSTimes = userNetData.Get<int>("vstotaltimes");

        CampaignWinTimes = userNetData.Get<int>("campaignwintimes");

        TotalCampaignTimes = userNetData.Get<int>("campaigntotaltimes");

        if (userNetData.ContainsKey("todayvstimes"))
        {
            TodayVSTimes = userNetData.Get<int>("todayvstimes");
        }

        if (userNetData.ContainsKey("avatar"))
        {
            m_avatar = userNetData.Get<int>("avatar");
        }

        if (userNetData.ContainsKey("medal"))
        {
            m_Medal = (MEDAL)userNetData.Get<int>("medal");
        }

        if (userNetData.ContainsKey("tutorialindex"))
        {
            GameController.Data.TutorialIndex = userNetData.Get<int>("tutorialindex");
        }

        if (userNetData.ContainsKey("taskmedalindex"))
        {
            GameController.Data.TaskMedalIndex = userNetData.Get<int>("taskmedalindex");
        }

        if (userNetData.ContainsKey("taskmissionindex"))
        {
            GameController.Data.TaskMissionIndex = userNetData.Get<int>("taskmissionindex");
        }

        if (userNetData.ContainsKey("taskplayerindex"))
        {
            GameController.Data.TaskPlayerIndex = userNetData.Get<int>("taskplayerindex");
        }

        if (userNetData.ContainsKey("tdaymissioncompletetime"))
        {
            GameController.Data.TDayMissionCompleteTime = userNetData.Get< System.DateTime>("tdaymissioncompletetime");
        }

        if (userNetData.ContainsKey("tdaycollectcompletetime"))
        {
            GameController.Data.TDayCollectCompleteTime = userNetData.Get<System.DateTime>("tdaycollectcompletetime");
        }

        if (userNetData.ContainsKey("tdaygemscompletetime"))
        {
            GameController.Data.TDayGemsCompleteTime = userNetData.Get<System.DateTime>("tdaygemscompletetime");
        }

        if (userNetData.ContainsKey("tdayvscompletetime"))
        {
            GameController.Data.TDayVSCompleteTime = userNetData.Get<System.DateTime>("tdayvscompletetime");
        }

		if (userNetData.ContainsKey("lastWheelRefreshTime"))
		{
			GameController.Data.lastWheelRefreshTime = userNetData.Get<System.DateTime>("lastWheelRefreshTime");
		}

        // The dictionaries are kept on the record as JSON strings and parsed one by one with
        // FullSerializer.
        string buildingJson = userNetData.Get<string>("buildingdata");
        string teamJson = userNetData.Get<string>("teamdata");
        string factoryJson = userNetData.Get<string>("factorydata");
        string levelJson = userNetData.Get<string>("leveldata");
        string techJson = userNetData.Get<string>("techdata");
        string rewardJson = userNetData.Get<string>("rewarddata");
        string taskBuildingJson = userNetData.Get<string>("taskbuildingindex");
        string taskTechJson = userNetData.Get<string>("tasktechindex");
		string achievementJson = userNetData.Get<string>("achievementindex");
        // A separate serializer instance, so this parsing does not share state with the local save
        // path.
        fsSerializer serializer = new fsSerializer();

        fsData serializedData = fsJsonParser.Parse(buildingJson);
        object buildingData = null;
        object teamData = null;
        object factoryData = null;
        object levelData = null;
        object techData = null;
        object rewardData = null;
        object taskBuildingData = null;
        object taskTechData = null;
        object achievementData = null;

        // Each TryDeserialize asserts success, so one bad JSON string throws and stops the method
        // before any dictionary below is assigned.
        serializer.TryDeserialize(serializedData, typeof(Dictionary<string, BuildingSaveData>), ref buildingData).AssertSuccessWithoutWarnings();

        serializedData = fsJsonParser.Parse(teamJson);
        serializer.TryDeserialize(serializedData, typeof(Dictionary<string, TeamSaveData>), ref teamData).AssertSuccessWithoutWarnings();

		serializedData = fsJsonParser.Parse(factoryJson);
		serializer.TryDeserialize(serializedData, typeof(Dictionary<string, FactoryData>), ref factoryData).AssertSuccessWithoutWarnings();

		serializedData = fsJsonParser.Parse(levelJson);
		serializer.TryDeserialize(serializedData, typeof(Dictionary<string, int[]>), ref levelData).AssertSuccessWithoutWarnings();

		serializedData = fsJsonParser.Parse(techJson);
		serializer.TryDeserialize(serializedData, typeof(Dictionary<string, TechSaveData>), ref techData).AssertSuccessWithoutWarnings();

		serializedData = fsJsonParser.Parse(rewardJson);
		serializer.TryDeserialize(serializedData, typeof(Dictionary<string, int>), ref rewardData).AssertSuccessWithoutWarnings();

        serializedData = fsJsonParser.Parse(taskBuildingJson);
        serializer.TryDeserialize(serializedData, typeof(Dictionary<string, int>), ref taskBuildingData).AssertSuccessWithoutWarnings();

        serializedData = fsJsonParser.Parse(taskTechJson);
        serializer.TryDeserialize(serializedData, typeof(Dictionary<string, int>), ref taskTechData).AssertSuccessWithoutWarnings();

		serializedData = fsJsonParser.Parse(achievementJson);
		serializer.TryDeserialize(serializedData, typeof(Dictionary<string, bool>), ref achievementData).AssertSuccessWithoutWarnings();


        // All dictionaries are assigned only after every parse above has succeeded.
        GameController.Data.buildingDataDict = (Dictionary<string, BuildingSaveData>)buildingData;
        GameController.Data.teamDataDict = (Dictionary<string, TeamSaveData>)teamData;
		GameController.Data.factoryDataDict = (Dictionary<string, FactoryData>)factoryData;
		GameController.Data.levelSaveDataDict = (Dictionary<string, int[]>)levelData;
		GameController.Data.techSaveDataDict = (Dictionary<string, TechSaveData>)techData;
		GameController.Data.chapterRewardDict = (Dictionary<string, int>)rewardData;
        GameController.Data.TaskBuildingIndex = (Dictionary<string, int>)taskBuildingData;
        GameController.Data.TaskTechIndex = (Dictionary<string, int>)taskTechData;
		GameController.Data.AchievementIndex = (Dictionary<string, bool>)achievementData;
        // The tasks were picked from the local save at start; the top bar reads them from now on.
        GameController.Task.RefreshNewTask();
    }

    #endregion

    /// <summary>
    /// Decides the login reward shown when the UI starts, using calendar days since the last save,
    /// and advances the login-day count.
    /// </summary>
    void RefreshLoginDays()
    {
        // 初次登陆
        if (m_LoginDays < 0)
        {
            // The first call for a new player only moves -1 to 0; the next call takes the new-day
            // branch because m_LoginDays is 0.
            m_LoginDays = 0;
            return;
        }

        // Set by SaveData and by ImportData from the save, so it reflects the last save, not the
        // last launch.
        var lastSaveTime = GameController.Data.lastSaveTime;
        var sinceLastSave = DateTime.Now.Date.Subtract(lastSaveTime.Date);

        // sinceLastSave.Days counts calendar days since the last save: saved at 23:00 and reopened at
        // 01:00 gives Days = 1. Any save, including the one on pause, moves this reference time.
        if (sinceLastSave.Days > 0 || m_LoginDays == 0)
        {
            m_LoginDays++;

            // Days 1 to 8 open the login reward screen; day 9 onward gets the fixed welcome popup.
            // A gap of several days still adds just one, e.g. day 3 becomes day 4 after five days
            // away.
            if (m_LoginDays <= 8)
            {
                OutGameUIManager.Instance.GotoLoginRewardUI();
            }
            else
            {
                // Returning on a new day after the eighth: 50 petrol and 10 leadership.
                OutGameUIManager.Instance.PopupRewardUI(LocalizationManager.GetTermTranslation("WELCOME"), LocalizationManager.GetTermTranslation("LOC_WELCOME_BACK"), new GameReward[]{
                    new GameReward(RewardType.PETROL,null,50),
                    new GameReward(RewardType.LEADERSHIP,null,10)
                }, RewardPopup.REWARD_STATE.READY);
            }

            // The daily VS counter resets only on this new-day branch, so it follows the same
            // calendar-day rule as the login streak.
            TodayVSTimes = 0;
        }
        else
        {
            // Same calendar day as the last save: the smaller welcome reward of 10 petrol and 5
            // gold.
            OutGameUIManager.Instance.PopupRewardUI(LocalizationManager.GetTermTranslation("WELCOME"), LocalizationManager.GetTermTranslation("LOC_WELCOME_BACK"), new GameReward[]{
                    new GameReward(RewardType.PETROL,null,10),
                    new GameReward(RewardType.GOLD,null,5)
                }, RewardPopup.REWARD_STATE.READY);
        }
    }

    #region INTERFACE

    /// <summary>
    /// Applies a signed change only if the balance stays at zero or above; e.g. 100 gold with -150
    /// returns false and changes nothing, with -30 it leaves 70, raises OnGoldAdd(70, -30) and adds
    /// 30 to GoldUsed.
    /// </summary>
    public static bool AddGold(int goldAdd)
    {
        if (Gold + goldAdd < 0)
        {
            return false;
        }
        else
        {
            Gold += goldAdd;
            if (OnGoldAdd != null)
            {
                OnGoldAdd(Gold, goldAdd);
            }

            // Only spending is counted in GoldUsed; gains leave it unchanged.
            if(goldAdd < 0)
            {
                inst.m_GoldUsed += Mathf.Abs(goldAdd);
            }

            return true;
        }
    }

    /// <summary>
    /// Same rule as AddGold: rejected if the result would be negative, spending added to GemsUsed.
    /// </summary>
    public static bool AddGems(int gemsAdd)
    {
        if (Gems + gemsAdd < 0)
        {
            return false;
        }
        else
        {
            Gems += gemsAdd;
            if (OnGemsAdd != null)
            {
                OnGemsAdd(Gems, gemsAdd);
            }

            if(gemsAdd < 0)
            {
                inst.m_GemsUsed += Mathf.Abs(gemsAdd);
            }

            return true;
        }
    }

    /// <summary>
    /// Same rule as AddGold, with spending counted in PetrolUsed.
    /// </summary>
    public static bool AddPetrol(int petrolAdd)
    {
        if (Petrol + petrolAdd < 0)
        {
            return false;
        }
        else
        {
            Petrol += petrolAdd;
            if (OnPetrolAdd != null)
            {
                OnPetrolAdd(Petrol, petrolAdd);
            }

            if(petrolAdd < 0)
            {
                inst.m_PetrolUsed += Mathf.Abs(petrolAdd);
            }

            return true;
        }
    }

    /// <summary>
    /// Adds leadership and then raises the medal for each threshold now reached; there is no lower
    /// bound, and a negative amount never lowers the medal.
    /// </summary>
    public static void AddLeaderShip(int leaderAdd)
    {
        Leadership += leaderAdd;

        int maxLeadership = 0;
        // Each pass compares Leadership with the threshold of the current medal, so one large gain
        // can raise several medals, with OnMedalUp fired once per step before OnLeadershipAdd.
        for (int i = (int)Medal; i < Enum.GetValues(typeof(MEDAL)).Length; i++)
        {
            maxLeadership = Utils.GetMaxLeadership((int)Medal);
            if (Leadership < maxLeadership)
            {
                break;
            }
            else
            {
                inst.m_Medal++;

                if (OnMedalUp != null)
                {
                    OnMedalUp(Medal);
                }
            }
        }

        if (OnLeadershipAdd != null)
        {
            OnLeadershipAdd(Leadership, leaderAdd);
        }
    }

    /// <summary>
    /// Adds the signed amounts of all three currencies together after IsPriceEnough, without the
    /// per-currency events or the spending counters that AddGold and the others update.
    /// </summary>
    public static bool AddPrice(Price priceAdd)
    {
        if (!IsPriceEnough(priceAdd))
        {
            return false;
        }
        else
        {
            Gems += priceAdd.Gems;
            Gold += priceAdd.Gold;
            Petrol += priceAdd.Petrol;
            if (OnPriceAdd != null)
            {
                OnPriceAdd();
            }
            return true;
        }
    }


    /// <summary>
    /// Routes each reward to its Add method by type; types not listed are skipped, the Add methods'
    /// results are ignored, and only a null array returns false.
    /// </summary>
    public static bool AddReward(GameReward[] rewards)
    {

        if (rewards == null)
        {
            Debug.LogWarning("NULL Rewards..");
            return false;
        }

        for (int i = 0; i < rewards.Length; i++)
        {
            if (rewards[i].rewardType == RewardType.GEMS)
            {
                AddGems(rewards[i].amount);
            }
            else if (rewards[i].rewardType == RewardType.GOLD)
            {
                AddGold(rewards[i].amount);
            }
            else if (rewards[i].rewardType == RewardType.PETROL)
            {
                AddPetrol(rewards[i].amount);
            }
            else if (rewards[i].rewardType == RewardType.EXP)
            {
                AddExp(rewards[i].amount);
            }
            else if (rewards[i].rewardType == RewardType.LEADERSHIP)
            {
                AddLeaderShip(rewards[i].amount);
            }
            else if (rewards[i].rewardType == RewardType.ARMY_E)
            {
                // Both army reward types add units through GameController.Data.AddTeamData keyed
                // by rewardCode.
                GameController.Data.AddTeamData(rewards[i].rewardCode, rewards[i].amount);
            }
            else if (rewards[i].rewardType == RewardType.ARMY_T)
            {
                GameController.Data.AddTeamData(rewards[i].rewardCode, rewards[i].amount);
            }
            else if (rewards[i].rewardType == RewardType.BIG_GEMS)
            {
                AddGems(rewards[i].amount);
            }
        }
        return true;
    }

    /// <summary>
    /// Adds experience, then raises the level while Exp is above the threshold for the current
    /// level, e.g. with thresholds 100 and 250, Exp 90 plus 200 gives 290, passing both and ending
    /// at level 3.
    /// </summary>
    public static void AddExp(int expAdd)
    {
        Exp += expAdd;

        int maxExpForLevel = 0;
        bool isLevelUp = false;
        // Starting at Level and stopping at MAX_PLAYER_LEVEL lets the level rise at most to
        // MAX_PLAYER_LEVEL, whatever amount is added.
        for (int i = Level; i < Constant.MAX_PLAYER_LEVEL; i++)
        {
            maxExpForLevel = Utils.GetMaxEXP(inst.m_level);

            if (Exp <= maxExpForLevel)
            {
                break;
            }
            else
            {
                inst.m_level++;
                isLevelUp = true;
            }
        }

        // OnLevelUp fires once with the final level even when several levels were gained, and
        // always before OnExpAdd.
        if (isLevelUp)
        {
            if (OnLevelUp != null)
            {
                OnLevelUp(Level);
            }
        }

        if (OnExpAdd != null)
        {
            OnExpAdd(Exp, expAdd);
        }
    }

    /// <summary>
    /// Only records loot taken; negative amounts are refused and Gold itself is not changed.
    /// </summary>
    public static bool AddRobGold(int goldAdd)
    {
        if (goldAdd < 0)
        {
            return false;
        }
        else
        {
            inst.m_GoldRobed += goldAdd;
            return true;
        }
    }

    public static bool AddRobPetrol(int petrolAdd)
    {
        if (petrolAdd < 0)
        {
            return false;
        }
        else
        {
            inst.m_PetrolRobed += petrolAdd;
            return true;
        }
    }



    /// <summary>
    /// Compares against absolute values, so a price of -50 gold and one of +50 gold both need at
    /// least 50 gold on hand.
    /// </summary>
    public static bool IsPriceEnough(Price price)
    {
        return Gems >= Mathf.Abs(price.Gems) &&
            Gold >= Mathf.Abs(price.Gold) &&
            Petrol >= Mathf.Abs(price.Petrol);
    }

    /// <summary>
    /// Plain comparison; a negative argument always passes.
    /// </summary>
    public static bool IsGemsEnough(int gems)
    {
        return Gems >= gems;
    }

    public static bool IsGoldEnough(int gold)
    {
        return Gold >= gold;
    }

    public static bool IsPetrolEnough(int petrol)
    {
        return Petrol >= petrol;
    }

    #endregion

    /// <summary>
    /// Two extra population for each medal step, e.g. medal value 3 gives INIT_POPULATION + 6.
    /// </summary>
    public static int GetPopulation()
    {
        return Constant.INIT_POPULATION + ((int)PlayData.Medal * 2);
    }



    #region STATISTIC

    /// <summary>
    /// Counts every finished match into the VS or campaign totals by GameController.Game.isVS;
    /// TodayVSTimes is cleared again by RefreshLoginDays on a new day.
    /// </summary>
    void GameManager_OnGameEnd(bool ifWin)
    {
        if (GameController.Game.isVS)
        {
            TotalVSTimes++;
            TodayVSTimes++;
            if (ifWin)
            {
                VSWinTimes++;
            }
        }
        else
        {
            TotalCampaignTimes++;
            if (ifWin)
            {
                CampaignWinTimes++;
            }
        }
    }




    #endregion
}
