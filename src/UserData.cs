/*
 * Snapshot of another player's profile and base, built either from a raw key/value dictionary or
 * from a LeanCloud AVUser. Both constructors read the same keys, use "Player" when the nickname is
 * missing and leave other missing numbers at zero. They then parse three JSON strings with
 * FullSerializer into the tech, building and team dictionaries. The dictionary form stamps
 * createTime with the current time, while the AVUser form uses the account's creation time. Clear
 * empties the dictionaries and drops them. UserDataSimple carries only the identity fields.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using LeanCloud;

[Serializable]
public class UserData  {
    public string uid;
    public string nickName;
    public int level;

    public MEDAL medal;
    public int avatar;
    public int petrol;
    public int gold;
    public int winTimes;

    public int goldRobbed;
    public int petrolRobbed;

    public DateTime createTime;

    public Dictionary<string, TechSaveData> techSaveDataDict;
    public Dictionary<string, BuildingSaveData> buildingDataDict;
    public Dictionary<string, TeamSaveData> teamDataDict;

    public UserData(Dictionary<string, object> user) {
        // The indexer throws KeyNotFoundException when objectId is absent, so this key is
        // required.
        this.uid = user["objectId"].ToString();
        if (user.ContainsKey("nickname")) {
            this.nickName = user["nickname"].ToString();
        } else {
            this.nickName = "Player";
        }

        if (user.ContainsKey("gold")) {
            // Values arrive as objects, so they pass through ToString and int.Parse; text that
            // isn't an integer throws FormatException.
            this.gold = int.Parse(user["gold"].ToString());
        }

        if (user.ContainsKey("petrol")) {
            this.petrol = int.Parse(user["petrol"].ToString());
        }

        if (user.ContainsKey("level")) {
            this.level = int.Parse(user["level"].ToString());
        }

        if (user.ContainsKey("avatar")) {
            this.avatar = int.Parse(user["avatar"].ToString());
        }

        if (user.ContainsKey("medal")) {
            // The stored integer is cast to MEDAL with no range check, so an out-of-range number
            // becomes an unnamed enum value.
            this.medal = (MEDAL)int.Parse(user["medal"].ToString());
        }

        if (user.ContainsKey("goldrobed")) {
            this.goldRobbed = int.Parse(user["goldrobed"].ToString());
        }

        if (user.ContainsKey("petrolrobed")) {
            this.petrolRobbed = int.Parse(user["petrolrobed"].ToString());
        }

        if(user.ContainsKey("vswintimes")) {
            this.winTimes = int.Parse(user["vswintimes"].ToString());
        }

        // These three keys are read with the indexer and no ContainsKey check, so a missing one
        // throws.
        string serTech   = user["techdata"].ToString();
        string serBuild  = user["buildingdata"].ToString();
        string serTeam   = user["teamdata"].ToString();

        // One serializer and one fsData variable are reused for all three parses.
        fsSerializer serializer = new fsSerializer();
        fsData json = fsJsonParser.Parse(serBuild);
        object techData = null;
        object buildingData = null;
        object teamData = null;

        // AssertSuccessWithoutWarnings throws when deserialization fails or reports warnings, so a
        // malformed string aborts construction.
        serializer.TryDeserialize(json, typeof(Dictionary<string, BuildingSaveData>), ref buildingData).AssertSuccessWithoutWarnings();

        json = fsJsonParser.Parse(serTech);
        serializer.TryDeserialize(json, typeof(Dictionary<string, TechSaveData>), ref techData).AssertSuccessWithoutWarnings();

        json = fsJsonParser.Parse(serTeam);

        serializer.TryDeserialize(json, typeof(Dictionary<string, TeamSaveData>), ref teamData).AssertSuccessWithoutWarnings();

        // The results come back as object and are cast to their dictionary types here.
        this.buildingDataDict = (Dictionary<string, BuildingSaveData>)buildingData;
        this.techSaveDataDict = (Dictionary<string, TechSaveData>)techData;
        this.teamDataDict     = (Dictionary<string, TeamSaveData>)teamData;

        this.createTime = DateTime.Now;
    }

    /// <summary>
    /// Get&lt;T&gt; converts the stored value directly, so no string parsing is needed here.
    /// </summary>
    public UserData(AVUser user) {
        this.uid = user.ObjectId;
        if (user.ContainsKey("nickname")) {
            this.nickName = user.Get<string>("nickname");
        } else {
            this.nickName = "Player";
        }

        if (user.ContainsKey("gold")) {
            this.gold = user.Get<int>("gold");
        }

        if (user.ContainsKey("petrol")) {
            this.petrol = user.Get<int>("petrol");
        }

        if (user.ContainsKey("level")) {
            this.level = user.Get<int>("level");
        }

        if (user.ContainsKey("avatar")) {
            this.avatar = user.Get<int>("avatar");
        }

        if (user.ContainsKey("medal")) {
            this.medal = (MEDAL)user.Get<int>("medal");
        }

        if (user.ContainsKey("goldrobed")) {
            this.goldRobbed = user.Get<int>("goldrobed");
        }

        if (user.ContainsKey("petrolrobed")) {
            this.petrolRobbed = user.Get<int>("petrolrobed");
        }

        if (user.ContainsKey("vswintimes")) {
            this.winTimes = user.Get<int>("vswintimes");
        }

        string serTech   = user["techdata"].ToString();
        string serBuild  = user["buildingdata"].ToString();
        string serTeam   = user["teamdata"].ToString();

        fsSerializer serializer = new fsSerializer();
        fsData json = fsJsonParser.Parse(serBuild);
        object techData = null;
        object buildingData = null;
        object teamData = null;

        serializer.TryDeserialize(json, typeof(Dictionary<string, BuildingSaveData>), ref buildingData).AssertSuccessWithoutWarnings();

        json = fsJsonParser.Parse(serTech);
        serializer.TryDeserialize(json, typeof(Dictionary<string, TechSaveData>), ref techData).AssertSuccessWithoutWarnings();

        json = fsJsonParser.Parse(serTeam);

        serializer.TryDeserialize(json, typeof(Dictionary<string, TeamSaveData>), ref teamData).AssertSuccessWithoutWarnings();

        this.buildingDataDict = (Dictionary<string, BuildingSaveData>)buildingData;
        this.techSaveDataDict = (Dictionary<string, TechSaveData>)techData;
        this.teamDataDict     = (Dictionary<string, TeamSaveData>)teamData;

        // CreatedAt is nullable, and .Value throws InvalidOperationException when it has no value.
        this.createTime = user.CreatedAt.Value;
    }

    /// <summary>
    /// The dictionaries are cleared before the references are dropped, so any other holder of the
    /// same dictionary objects also sees them empty.
    /// </summary>
    public void Clear() {
        if (this.buildingDataDict != null) {
            this.buildingDataDict.Clear();
        }
        if (this.techSaveDataDict != null) {
            this.techSaveDataDict.Clear();
        }
        if (this.teamDataDict != null) {
            this.teamDataDict.Clear();
        }

        this.buildingDataDict = null;
        this.techSaveDataDict = null;
        this.teamDataDict = null;
    }
}

/// <summary>
/// Only the identity fields; medal is a plain int here rather than a MEDAL.
/// </summary>
public class UserDataSimple {
    public string uid;
    public string nickName;
    public int level;
    public int medal;
    public int avatar;
}
