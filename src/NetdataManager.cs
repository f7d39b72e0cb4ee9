/*
 * Keeps one player's game state in sync with a LeanCloud backend and fetches the shared social
 * data the UI shows. Login and sign-up hand off to each other: a login that finds no such user
 * starts sign-up, a sign-up whose username is taken starts login, and a successful login starts a
 * repeating timer that uploads the save. Queries for rankings, news, news feed and opponents run
 * asynchronously. Each one writes its results into static lists or the VSUser field, sets a
 * matching HasLoaded flag and raises a static event so other screens can read the data. Most calls
 * need AVUser.CurrentUser, which is set by a successful login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;
using LeanCloud;
using FullSerializer;

/// <summary>
/// The instance fields track the login and save flow, while fetched data lives in static members,
/// so other code can read results without a reference to this component.
/// </summary>
public class NetdataManager : MonoBehaviour
{
    /// <summary>
    /// Records which operation was last started; CreateUser, UserLogin and SaveNetData each set it
    /// first, before their request completes, so it says nothing about whether that request
    /// succeeded.
    /// </summary>
    public enum NetState
    {
        Break,
        CreateNew,
        Login,
        Authenticated,
        Save
    }

    /// <summary>
    /// Written to each NewsFeed row as its name string and parsed back with Enum.Parse in
    /// RefreshNewFeedsCountData, so renaming a member makes existing rows with the old name fail to
    /// parse.
    /// </summary>
    public enum NewsFeedType
    {
        VS,
        Message,
        POKE
    }

    /// <summary>
    /// These events are static and outlive any instance, so every subscriber has to remove its own
    /// handler, as OnEnable and OnDisable do below.
    /// </summary>
    public static event System.Action OnMessageDataUpdated;

    public static event System.Action OnNewsFeedDataUpdated;

    public static event System.Action OnNewsDataUpdated;

    public static event System.Action OnVSDataUpdated;

    public static event Action OnUserLoginSucceed;

    /// <summary>
    /// Raised once per inner exception of a failed login, so a single failed attempt can fire it
    /// more than once.
    /// </summary>
    public static event Action<string> OnUserLoginFailed;

    public static event Action<string> OnUserCreateSucceed;

    public static event Action<string> OnUserCreateFailed;

    public static event Action<string> OnUserSaveFailed;
    /// <summary>
    /// Current opponent: GetVSUser sends its uid as prevId and replaces it with the result, and
    /// GetUser clears it before its query starts.
    /// </summary>
    public static UserData VSUser = null;
    /// <summary>
    /// The rank lists are cleared and refilled only by a successful load while the matching flag is
    /// still false; each holds at most RANK_LIMIT users.
    /// </summary>
    public static List<AVUser> levelRankList = new List<AVUser>();
    public static List<AVUser> robRankList = new List<AVUser>();
    public static List<AVUser> winRankList = new List<AVUser>();
    public static List<Dictionary<string,object>> randomUserList = new List<Dictionary<string,object>>();
    public static List<AVObject> newsfeedList = new List<AVObject>();
    /// <summary>
    /// Each flag also gates its loader: once true, later results from that query are dropped, so
    /// code that wants fresh data must set the flag back to false before calling again.
    /// </summary>
    public static bool HasLoadedRobRankData = false;
    public static bool HasLoadedVSRankData = false;
    public static bool HasLoadedVSUserData = false;
    public static bool HasLoadedLevelRankData = false;
    /// <summary>
    /// Decides inside CreateUser's failure path whether to fall back to UserLogin; it is true only
    /// when one of the errors was UsernameTaken.
    /// </summary>
    public bool IsWorking;
    /// <summary>
    /// One shared fsSerializer turns every dictionary and index in SaveNetData into JSON.
    /// </summary>
    private static readonly fsSerializer _serializer = new fsSerializer();
    public static bool HasLoadedNewFeedData;
    public static bool HasLoadedNewsData;
    /// <summary>
    /// Read each time a rank query is built, so a change affects only queries started afterwards.
    /// </summary>
    public static int RANK_LIMIT = 10;
    /// <summary>
    /// Recomputed from newsfeedList by RefreshNewFeedsCountData after every successful news feed
    /// load.
    /// </summary>
    public static int NewFeedsCount;
    public NetState state;
    public bool HasCreatedUser;
    public bool HasLoggin;
    public bool HasSaved;
    public AVUser otherUser;
    /// <summary>
    /// Starts at DateTime's default minimum, so the first count treats every loaded feed entry as
    /// new; after each count it holds the current user's UpdatedAt.
    /// </summary>
    public DateTime lastReadNewsFeedDataTime;

    void Awake()
    {
        // InitNetwork only logs when no server user id is stored; it makes no network call.
        InitNetwork();
    }

    void Start()
    {

    }

    void OnEnable()
    {
        // Subscribing here and removing the same handlers in OnDisable keeps a disabled or
        // destroyed instance from staying referenced by the static events.
        OnUserLoginFailed += NetdataManager_OnUserLoginFailed;
        OnUserCreateFailed += NetdataManager_OnUserCreateFailed;
        OnUserSaveFailed += NetdataManager_OnUserSaveFailed;
    }

    void OnDisable()
    {
        OnUserLoginFailed -= NetdataManager_OnUserLoginFailed;
        OnUserCreateFailed -= NetdataManager_OnUserCreateFailed;
        OnUserSaveFailed -= NetdataManager_OnUserSaveFailed;
    }

    public void InitNetwork()
    {

        if (PlayData.ParseUserID == null)
        {
            Debug.Log("Clear Local Parse User");
        }
    }

    /// <summary>
    /// Signs up a new account whose username is the device UDID and whose password comes from
    /// Utils.CreatePassword(0); success only sets flags and raises no event.
    /// </summary>
    public void CreateUser()
    {
        state = NetState.CreateNew;
        var user = new AVUser
        {
            Username = PlayData.UDID,
            Password = Utils.CreatePassword(0)
        };
        Debug.Log("CreateUser() ---" + user.Username);
        user.SignUpAsync().ContinueWith(t =>
        {
            // Starts by clearing IsWorking; the loop below sets it again only for a taken
            // username, which decides the fallback to login.
            if (t.IsFaulted || t.IsCanceled)
            {
                Util.Log("CreateUser() : failed - " + t.Exception);
                IsWorking = false;

                Util.Log(t.Exception.Flatten().Message);

                // Every inner exception is treated as an AVException, and OnUserCreateFailed fires
                // once per exception.
                foreach (Exception e in t.Exception.InnerExceptions)
                {
                    var parseException = (AVException)e;
                    Util.Log("Error message " + parseException.Message);
                    Util.Log("Error code: " + parseException.Code);
                    if (parseException.Code == AVException.ErrorCode.UsernameTaken)
                    {
                        IsWorking = true;
                    }
                    if (OnUserCreateFailed != null)
                    {
                        OnUserCreateFailed(parseException.Message);
                    }
                }
                // A taken username means this device already has an account, so the code tries to
                // log in instead; UserLogin can in turn call CreateUser again if the server says
                // the user is missing.
                if (IsWorking)
                {
                    UserLogin();
                }

            }
            else
            {
                Debug.Log("CreateUser() : success ");
                // A successful sign-up does not log in or start the save timer; those happen only
                // in UserLogin's success branch.
                HasCreatedUser = true;
                IsWorking = true;
            }
        });
    }

    // try to login with the existing user  
    public void UserLogin()
    {
        // Logs in with the stored UDID and PlayData.Password; success stores the server object id
        // and starts periodic saving, and failure may fall back to sign-up.
        state = NetState.Login;

        Util.Log("UserLogin() " + PlayData.UDID);
        AVUser.LogInAsync(PlayData.UDID, PlayData.Password).ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                Debug.Log("UserLogin() : failed - " + t.Exception);
                Debug.Log("UserLogin() " + PlayData.UDID);
                foreach (Exception e in t.Exception.InnerExceptions)
                {
                    var parseException = (AVException)e;
                    Util.Log(e.ToString());
                    Util.Log("Error message " + parseException.Message);
                    Util.Log("Error code: " + parseException.Code);
                    // Sign-up is started for each UsernameNotFound error, and OnUserLoginFailed
                    // below is still raised for that same error.
                    if (parseException.Code == AVException.ErrorCode.UsernameNotFound)
                    {
                        //用户不存在
                        CreateUser();
                    }
                    if (OnUserLoginFailed != null)
                    {
                        OnUserLoginFailed(parseException.Message);
                    }
                }
                // Cleared after every failed login, including one that has just started a new
                // sign-up.
                IsWorking = false;
            }
            else
            {
                Debug.Log("UserLogin() : successful");
                Debug.Log("FacebookId " + AVUser.CurrentUser.ContainsKey("facebookId"));
                // The server object id is kept in PlayData; InitNetwork checks it on the next
                // Awake.
                PlayData.ParseUserID = AVUser.CurrentUser.ObjectId;
                HasLoggin = true;
                // Every successful login schedules another repeating save through InvokeRepeating.
                SaveDataByTime();
                if (OnUserLoginSucceed != null)
                {
                    OnUserLoginSucceed();
                }

            }
        });
    }

    /// <summary>
    /// Coroutine that copies the local save onto AVUser.CurrentUser and uploads it; it needs a
    /// logged-in user, and it ends when the upload finishes, whatever the outcome.
    /// </summary>
    public IEnumerator SaveNetData()
    {
        Debug.Log("Saving Net Data...");
        state = NetState.Save;
        // Plain values go straight into user columns; the medal is stored as its int value, and
        // "os" is always written as "android".
        AVUser.CurrentUser["nickname"] = PlayData.NickName;
        AVUser.CurrentUser["exp"] = PlayData.Exp;
        AVUser.CurrentUser["level"] = PlayData.Level;
        AVUser.CurrentUser["gold"] = PlayData.Gold;
        AVUser.CurrentUser["gems"] = PlayData.Gems;
        AVUser.CurrentUser["petrol"] = PlayData.Petrol;
        AVUser.CurrentUser["udid"] = PlayData.UDID;
        AVUser.CurrentUser["launchedTimes"] = PlayData.LaunchedTimes;
        AVUser.CurrentUser["logindays"] = PlayData.LoginDays;
        AVUser.CurrentUser["avatar"] = PlayData.Avatar;
        AVUser.CurrentUser["medal"] = (int)PlayData.Medal;
        AVUser.CurrentUser["goldused"] = PlayData.GoldUsed;
        AVUser.CurrentUser["gemsused"] = PlayData.GemsUsed;
        AVUser.CurrentUser["petrolused"] = PlayData.PetrolUsed;
        AVUser.CurrentUser["goldrobed"] = PlayData.GoldRobed;
        AVUser.CurrentUser["petrolrobed"] = PlayData.PetrolRobed;
        AVUser.CurrentUser["vswintimes"] = PlayData.VSWinTimes;
        AVUser.CurrentUser["vstotaltimes"] = PlayData.TotalVSTimes;
        AVUser.CurrentUser["campaignwintimes"] = PlayData.CampaignWinTimes;
        AVUser.CurrentUser["campaigntotaltimes"] = PlayData.TotalCampaignTimes;
        AVUser.CurrentUser["todayvstimes"] = PlayData.TodayVSTimes;
        AVUser.CurrentUser["iap"] = PlayData.IAPList;
        AVUser.CurrentUser["os"] = "android";

        // Task indexes and daily completion times come from GameController.Data rather than
        // PlayData.
        AVUser.CurrentUser["tutorialindex"] = GameController.Data.TutorialIndex;
        AVUser.CurrentUser["taskplayerindex"] = GameController.Data.TaskPlayerIndex;
        AVUser.CurrentUser["taskmissionindex"] = GameController.Data.TaskMissionIndex;
        AVUser.CurrentUser["taskmedalindex"] = GameController.Data.TaskMedalIndex;
        AVUser.CurrentUser["tdaymissioncompletetime"] = GameController.Data.TDayMissionCompleteTime;
        AVUser.CurrentUser["tdaycollectcompletetime"] = GameController.Data.TDayCollectCompleteTime;
        AVUser.CurrentUser["tdaygemscompletetime"] = GameController.Data.TDayGemsCompleteTime;
        AVUser.CurrentUser["tdayvscompletetime"] = GameController.Data.TDayVSCompleteTime;
        AVUser.CurrentUser["lastWheelRefreshTime"] = GameController.Data.lastWheelRefreshTime;
        // save Json

        fsData data;
        // Each dictionary becomes a compact JSON string in one text column;
        // AssertSuccessWithoutWarnings throws if serialization fails or warns, which stops the
        // coroutine before SaveAsync.
        _serializer.TrySerialize<Dictionary<string, BuildingSaveData>>(GameController.Data.buildingDataDict, out data).AssertSuccessWithoutWarnings();
        string jsonData = fsJsonPrinter.CompressedJson(data);
        AVUser.CurrentUser["buildingdata"] = jsonData;


        _serializer.TrySerialize<Dictionary<string, TeamSaveData>>(GameController.Data.teamDataDict, out data).AssertSuccessWithoutWarnings();
        jsonData = fsJsonPrinter.CompressedJson(data);
        AVUser.CurrentUser["teamdata"] = jsonData;


        _serializer.TrySerialize<Dictionary<string, FactoryData>>(GameController.Data.factoryDataDict, out data).AssertSuccessWithoutWarnings();
        jsonData = fsJsonPrinter.CompressedJson(data);
        AVUser.CurrentUser["factorydata"] = jsonData;


        _serializer.TrySerialize<Dictionary<string, int>>(GameController.Data.chapterRewardDict, out data).AssertSuccessWithoutWarnings();
        jsonData = fsJsonPrinter.CompressedJson(data);
        AVUser.CurrentUser["rewarddata"] = jsonData;


        // The generic type is inferred from the field here, and the same fsData variable is reused
        // for every column.
        _serializer.TrySerialize(GameController.Data.levelSaveDataDict, out data).AssertSuccessWithoutWarnings();
        jsonData = fsJsonPrinter.CompressedJson(data);
        AVUser.CurrentUser["leveldata"] = jsonData;


        _serializer.TrySerialize(GameController.Data.techSaveDataDict, out data).AssertSuccessWithoutWarnings();
        jsonData = fsJsonPrinter.CompressedJson(data);
        AVUser.CurrentUser["techdata"] = jsonData;


        _serializer.TrySerialize(GameController.Data.TaskBuildingIndex, out data).AssertSuccessWithoutWarnings();
        jsonData = fsJsonPrinter.CompressedJson(data);
        AVUser.CurrentUser["taskbuildingindex"] = jsonData;

        _serializer.TrySerialize(GameController.Data.TaskTechIndex, out data).AssertSuccessWithoutWarnings();
        jsonData = fsJsonPrinter.CompressedJson(data);
        AVUser.CurrentUser["tasktechindex"] = jsonData;


        _serializer.TrySerialize(GameController.Data.AchievementIndex, out data).AssertSuccessWithoutWarnings();
        jsonData = fsJsonPrinter.CompressedJson(data);
        AVUser.CurrentUser["achievementindex"] = jsonData;


        // One SaveAsync sends all the fields set above; OnUserSaveFailed fires once per inner
        // exception, and HasSaved is set only on success.
        var saveTask = AVUser.CurrentUser.SaveAsync().ContinueWith(t =>
        {
            if (t.IsFaulted || t.IsCanceled)
            {
                Util.Log("SaveData() : failed - " + t.Exception.Message);
                foreach (Exception e in t.Exception.InnerExceptions)
                {
                    var parseException = (AVException)e;
                    Util.Log("Error message " + parseException.Message);
                    Util.Log("Error code: " + parseException.Code);
                    if (OnUserSaveFailed != null)
                    {
                        OnUserSaveFailed(parseException.Message);
                    }
                }
            }
            else
            {
                HasSaved = true;
                Util.Log("SaveData() : successful");
            }
        });
        // Polls once per frame so StartCoroutine callers can yield on this coroutine until the
        // upload finishes.
        while (saveTask.IsCompleted == false)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Loads the 20 newest NewsFeed rows addressed to the current user; results land in
    /// newsfeedList, followed by a recount of unread entries and OnNewsFeedDataUpdated.
    /// </summary>
    public void GetNewsFeedList()
    {
        var query = AVObject.GetQuery("NewsFeed");
        query = query.WhereEqualTo("toUserId", AVUser.CurrentUser.ObjectId);
        query = query.OrderByDescending("createdAt").Limit(20);

        query.FindAsync().ContinueWith(t =>
        {
            // A load that finishes after the data is already marked loaded is dropped without
            // touching the list.
            if (HasLoadedNewFeedData)
            {
                return;
            }

            // A null result counts as a failure and leaves the flag false so the next call can try
            // again.
            if (t.IsFaulted || t.IsCanceled || !t.IsCompleted || t.Result == null)
            {
                foreach (Exception e in t.Exception.InnerExceptions)
                {
                    var parseException = (AVException)e;
                    Util.Log("Error message " + parseException.Message);
                    Util.Log("Error code: " + parseException.Code);
                }

                HasLoadedNewFeedData = false;
            }
            else
            {
                // The list is replaced only after a successful query, so a failure leaves the
                // previous entries visible.
                newsfeedList.Clear();

                foreach (var result in t.Result)
                {
                    if (result is AVObject)
                    {
                        newsfeedList.Add(result);
                    }
                }
                HasLoadedNewFeedData = true;
                RefreshNewFeedsCountData();
                Util.Log("GetNewsFeedList() " + newsfeedList.Count);

                if (OnNewsFeedDataUpdated != null)
                {
                    OnNewsFeedDataUpdated();
                }
            }
        });
    }

    /// <summary>
    /// Coroutine that loads the 15 newest News rows of every user, not only the current one, and
    /// rebuilds NewsManager.newsList from them.
    /// </summary>
    public IEnumerator GetNewsList()
    {
        var query = AVObject.GetQuery("News");
        query = query.OrderByDescending("createdAt").Limit(15);
        var task = query.FindAsync();
        // Checks for completion every 0.1 seconds instead of every frame.
        while (!task.IsCompleted)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // The loaded check comes after the wait, so a load that finished meanwhile wins and this
        // result is dropped.
        if (HasLoadedNewsData)
        {
            yield break;
        }
        if (task.IsFaulted || task.IsCanceled)
        {
            foreach (Exception e in task.Exception.InnerExceptions)
            {
                var parseException = (AVException)e;
                Util.Log("Error message " + parseException.Message);
                Util.Log("Error code: " + parseException.Code);
            }
            HasLoadedNewsData = false;
            yield break;
        }
        else
        {
            // Each row is wrapped in a News object, and the shared list is cleared first so it
            // holds only this query's rows.
            NewsManager.newsList.Clear();
            foreach (var result in task.Result)
            {
                if (result is AVObject)
                {
                    var news = new News(result);
                    Util.Log(news.ToString());
                    NewsManager.newsList.Add(news);
                }
            }
        }


        HasLoadedNewsData = true;
        Util.Log("GetNewsList() " + NewsManager.newsList.Count);
        if (OnNewsDataUpdated != null)
        {
            OnNewsDataUpdated();
        }
    }

    /// <summary>
    /// Writes a NewsFeed row for another user, with sender details taken from PlayData;
    /// GetNewsFeedList on the recipient's side finds it through toUserId.
    /// </summary>
    public void AddNewsFeed(string toUserId, string toUserName, int toUserAvatar, NewsFeedType type, string content)
    {
        AVObject newsfeed = new AVObject("NewsFeed");
        newsfeed["fromUserId"] = AVUser.CurrentUser.ObjectId;
        newsfeed["fromUserName"] = PlayData.NickName;
        newsfeed["fromUserAvatar"] = PlayData.Avatar;
        newsfeed["fromUserLevel"] = PlayData.Level;
        newsfeed["fromUserMedal"] = (int)PlayData.Medal;
        newsfeed["toUserId"] = toUserId;
        newsfeed["toUserName"] = toUserName;
        newsfeed["toUserAvatar"] = toUserAvatar;
        // The enum name is stored as text; RefreshNewFeedsCountData parses it back with
        // Enum.Parse.
        newsfeed["type"] = type.ToString();
        newsfeed["content"] = (content).ToString();
        newsfeed["turnback"] = false;
        // The save task is not observed, so a failed write is neither logged nor reported to
        // callers.
        newsfeed.SaveAsync();
    }
    /// <summary>
    /// Writes a News row; newsType holds the enum name, and the save result is not observed.
    /// </summary>
    public void AddNewsToServer(string toUserId, string toUserName, NewsType type, string content)
    {
        AVObject newsObj = new AVObject("News");
        newsObj["fromUserId"] = AVUser.CurrentUser.ObjectId;
        newsObj["fromUserName"] = PlayData.NickName;
        newsObj["toUserId"] = toUserId;
        newsObj["toUserName"] = toUserName;
        newsObj["newsType"] = type.ToString();
        newsObj["newsContent"] = content;
        newsObj.SaveAsync();
    }


    /// <summary>
    /// Asks the cloud function "GetVSUser" for an opponent and stores it in VSUser, clearing the
    /// loaded flag first so readers wait for the new result.
    /// </summary>
    public void GetVSUser()
    {
        Debug.Log("GetVSUser()");
        HasLoadedVSUserData = false;
        // count is passed as the string "1"; prevId is the previous opponent's uid, or the
        // player's own id when there is none yet.
        IDictionary<string, object> data = new Dictionary<string, object>
        {
            { "count", "1" },
            { "objectId", AVUser.CurrentUser.ObjectId },
            { "prevId", VSUser != null ? VSUser.uid : AVUser.CurrentUser.ObjectId },
            { "level", PlayData.Level }
        };
        AVCloud.CallFunctionAsync<List<object>>("GetVSUser", data).ContinueWith(t =>
        {
            Debug.Log("GetVSUser() -------- " + HasLoadedVSUserData);
            Debug.Log(t.IsFaulted + " " + t.IsCanceled + " " + t.IsCompleted);
            if (t.IsFaulted || t.IsCanceled || !t.IsCompleted || t.Result == null)
            {
                foreach (Exception e in t.Exception.InnerExceptions)
                {
                    var parseException = (AVException)e;
                    Debug.Log("Error message " + parseException.Message);
                    Debug.Log("Error code: " + parseException.Code);
                }
                Debug.Log("GetVSUser() -----ERROR--- " + ""
                          );
                HasLoadedVSUserData = false;
            }
            else
            {
                Debug.Log(t.Result.Count);
                {
                    Dictionary<string, object> user = null;
                    // Only the last entry is kept: if the function returns two users, the second
                    // one becomes VSUser.
                    foreach (Dictionary<string, object> result in t.Result)
                    {
                        user = result;
                    }
                    // An empty result leaves VSUser null, yet the flag is still set and
                    // OnVSDataUpdated still fires.
                    VSUser = user != null ? new UserData(user) : null;
                }

                HasLoadedVSUserData = true;
                if (OnVSDataUpdated != null)
                {
                    OnVSDataUpdated();
                }
            }
        });
    }
    /// <summary>
    /// Loads one user by object id into VSUser, through the same flag and OnVSDataUpdated event as
    /// GetVSUser.
    /// </summary>
    public void GetUser(string userId)
    {
        Debug.Log("GetUser()");
        // Cleared before the query so nothing reads the previous opponent while the lookup is
        // pending.
        VSUser = null;
        HasLoadedVSUserData = false;

        AVUser.Query.WhereEqualTo("objectId", userId).FirstAsync().ContinueWith(t =>
        {
            Debug.Log("GetVSUser() -------- " + HasLoadedVSUserData);
            Debug.Log(t.IsFaulted + " " + t.IsCanceled + " " + t.IsCompleted);
            if (t.IsFaulted || t.IsCanceled || !t.IsCompleted || t.Result == null)
            {
                foreach (Exception e in t.Exception.InnerExceptions)
                {
                    var parseException = (AVException)e;
                    Debug.Log("Error message " + parseException.Message);
                    Debug.Log("Error code: " + parseException.Code);
                }
                Debug.Log("GetVSUser() -----ERROR--- " + ""
                          );
                HasLoadedVSUserData = false;
            }
            else
            {
                {
                    // Built from the returned AVUser, while GetVSUser builds UserData from a plain
                    // dictionary.
                    VSUser = new UserData(t.Result);
                }

                HasLoadedVSUserData = true;
                if (OnVSDataUpdated != null)
                {
                    OnVSDataUpdated();
                }
            }
        });
    }

    /// <summary>
    /// Top RANK_LIMIT users ordered by the "exp" column, highest first, which SaveNetData writes
    /// from PlayData.Exp.
    /// </summary>
    public void GetLevelRank()
    {
        var query = AVUser.Query.OrderByDescending("exp").Limit(RANK_LIMIT);
        query.FindAsync().ContinueWith(t =>
        {
            // Like the other loaders, a result that arrives after the flag is already set is
            // ignored.
            if (HasLoadedLevelRankData)
            {
                return;
            }

            if (t.IsFaulted || t.IsCanceled)
            {
                HasLoadedLevelRankData = false;
                Debug.Log("GetLevelRank() : failed - " + t.Exception.Message);
                foreach (Exception e in t.Exception.InnerExceptions)
                {
                    var parseException = (AVException)e;
                    Debug.Log("Error message " + parseException.Message);
                    Debug.Log("Error code: " + parseException.Code);
                }
            }
            else
            {
                levelRankList.Clear();
                foreach (AVUser result in t.Result)
                {
                    levelRankList.Add(result);
                }
                Debug.Log("GetLevelRank() : successful " + levelRankList.Count);
                HasLoadedLevelRankData = true;
            }
        });

    }

    /// <summary>
    /// Top RANK_LIMIT users ordered by the "goldrobed" column, highest first.
    /// </summary>
    public void GetRobRank()
    {
        Debug.Log("GetRobRank()");
        var query = AVUser.Query
                          .OrderByDescending("goldrobed")
                          .Limit(RANK_LIMIT);
        query.FindAsync().ContinueWith(t =>
        {
            if (HasLoadedRobRankData)
            {
                return;
            }
            if (t.IsFaulted || t.IsCanceled)
            {
                HasLoadedRobRankData = false;
                Debug.Log("GetRobRankList() : failed - " + t.Exception.Message);
                foreach (Exception e in t.Exception.InnerExceptions)
                {
                    var parseException = (AVException)e;
                    Debug.Log("Error message " + parseException.Message);
                    Debug.Log("Error code: " + parseException.Code);
                }
            }
            else
            {
                robRankList.Clear();
                foreach (AVUser result in t.Result)
                {
                    robRankList.Add(result);
                }
                Debug.Log("GetRobRankList() : successful " + robRankList.Count);
                HasLoadedRobRankData = true;
            }
        });
    }

    /// <summary>
    /// Top RANK_LIMIT users ordered by "vswintimes"; its gate is the HasLoadedVSRankData flag.
    /// </summary>
    public void GetWinRank()
    {
        Debug.Log("GetWinRank()");
        var query = AVUser.Query
                          .OrderByDescending("vswintimes")
                          .Limit(RANK_LIMIT);
        query.FindAsync().ContinueWith(t =>
        {
            if (HasLoadedVSRankData)
            {
                return;
            }
            if (t.IsFaulted || t.IsCanceled)
            {
                HasLoadedVSRankData = false;
                Debug.Log("GetWinRank() : failed - " + t.Exception.Message);
                foreach (Exception e in t.Exception.InnerExceptions)
                {
                    var parseException = (AVException)e;
                    Debug.Log("Error message " + parseException.Message);
                    Debug.Log("Error code: " + parseException.Code);
                }
            }
            else
            {
                winRankList.Clear();
                foreach (AVUser result in t.Result)
                {
                    winRankList.Add(result);
                }
                Debug.Log("GetWinRank() : successful " + winRankList.Count);
                HasLoadedVSRankData = true;
            }
        });
    }

    /// <summary>
    /// Called only by name through InvokeRepeating, so renaming it stops periodic saving; the local
    /// save runs at once without waiting for the upload coroutine.
    /// </summary>
    void SaveByTime()
    {
        Debug.Log("SaveByTime()");
        StartCoroutine(SaveNetData());
        PlayData.inst.SaveData();
    }

    public void SaveDataByTime()
    {
        // The first save runs after NET_SAVE_INTERVAL seconds, then again at that same interval
        // while this component stays active.
        InvokeRepeating("SaveByTime", Constant.NET_SAVE_INTERVAL, Constant.NET_SAVE_INTERVAL);
    }

    /// <summary>
    /// Immediate version of the timed save: it starts the upload coroutine and then saves locally.
    /// </summary>
    public void SaveData()
    {
        StartCoroutine(SaveNetData());
        PlayData.inst.SaveData();
    }

    /// <summary>
    /// Counts feed entries created more than 60 seconds after the last read time, then moves the
    /// read time to the current user's UpdatedAt.
    /// </summary>
    private void RefreshNewFeedsCountData()
    {
        NewFeedsCount = 0;
        foreach (var newsfeed in newsfeedList)
        {
            // Throws if a row's type is not a NewsFeedType name, which stops the count partway
            // through.
            var type = (NetdataManager.NewsFeedType)Enum.Parse(typeof(NetdataManager.NewsFeedType), newsfeed.Get<string>("type"));
            var elapsedTime = newsfeed.CreatedAt.Value - lastReadNewsFeedDataTime;
            // Example: with the read time at T, an entry created at T+30s is not counted, while
            // one created at T+120s is counted.
            if (elapsedTime.TotalSeconds > 60)
            {
                NewFeedsCount++;
            }
        }

        Util.Log("RefreshNewFeedsCountData() " + NewFeedsCount);
        // The read time comes from the user's server UpdatedAt rather than the local clock, so
        // entries are compared with server timestamps.
        lastReadNewsFeedDataTime = AVUser.CurrentUser.UpdatedAt.Value;
    }


    #region listen function

    /// <summary>
    /// These listeners are empty; they are only subscribed in OnEnable and removed in OnDisable.
    /// </summary>
    private void NetdataManager_OnUserSaveFailed(string msg)
    {

    }

    private void NetdataManager_OnUserCreateFailed(string msg)
    {

    }

    private void NetdataManager_OnUserLoginFailed(string msg)
    {

    }




    #endregion
}
