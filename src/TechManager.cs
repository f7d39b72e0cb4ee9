/*
 * Tech research for the game, keeping all progress in GameController.Data.techSaveDataDict keyed
 * by tech code. Entries are refreshed at Start and singly whenever the progress bar reports one
 * finished. Upgrades start through UpgradeTech and are capped by counting entries that report
 * IsBuilding. UpgradeTechComplete raises a level and broadcasts it through a static event. Attack
 * and health bonuses for an army come from the level of a tech chosen by the army code's first
 * letter.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class TechManager : MonoBehaviour {
	/// <summary>
	/// Cap on techs building at once, checked by CanUpgrade against GetUpgradingCount.
	/// </summary>
	public int maxBuildingCount = 1;
	
	/// Tech Upgrade Complete !!!
	public static event Action<TechSaveData> OnTechUpgradeComplete;
	
	void Start()
	{
		InitTechData();
	}

	void OnEnable()
	{
		// Subscribing in OnEnable and unsubscribing in OnDisable keeps the static event from
		// calling a disabled or destroyed manager.
		ProgressBarUI.OnTechProgressComplete += ProgressBarUI_OnTechProgressComplete;
	}
	void OnDisable()
	{
		ProgressBarUI.OnTechProgressComplete -= ProgressBarUI_OnTechProgressComplete;
	}
	
	void ProgressBarUI_OnTechProgressComplete (string techCode)
	{
		// GetTechSaveData creates a missing entry, so this call never works on null.
		GetTechSaveData(techCode).RefreshTech();
	}

	public void InitTechData()
	{
		foreach(var saveData in GameController.Data.techSaveDataDict.Values)
		{
			saveData.RefreshTech();
		}
	}
	
	public void UpgradeTech(string techCode)
	{
		// Does not consult CanUpgrade; the caller decides whether another upgrade may start.
		if (GameController.Data.techSaveDataDict.ContainsKey(techCode))
			GameController.Data.techSaveDataDict[techCode].StartUpgrade();
		else
		{
			TechSaveData saveData = new TechSaveData(techCode);
			GameController.Data.techSaveDataDict.Add(techCode,saveData);
			saveData.StartUpgrade();
		}
	}

	public bool CanUpgrade()
	{
		// Example: with maxBuildingCount 1 and one tech building, 1<1 is false and no new upgrade
		// is allowed.
		if (GetUpgradingCount()<maxBuildingCount)
			return true;
		else
			return false;
	}
	
	public void UpgradeTechComplete (TechSaveData saveData)
	{
		// Level goes up by one before the event fires, so listeners see the new level.
		saveData.techLevel++;
		saveData.secondsTotal = -1;
		
		Debug.Log(saveData.techCode + " Upgraded!!");
		
		// The event is null when nothing is subscribed, hence the check.
		if(OnTechUpgradeComplete!=null)
			OnTechUpgradeComplete(saveData);
		
	}
	
	public int GetUpgradingCount()
	{
		int cnt = 0;
		foreach(var saveData in GameController.Data.techSaveDataDict.Values)
		{
			if (saveData.IsBuilding()) cnt++;
		} 
		return cnt;
	}

	public int GetTechLevel(string techCode)
	{
		if (GameController.Data.techSaveDataDict.ContainsKey(techCode))
			return GameController.Data.techSaveDataDict[techCode].techLevel;
		else
		{
			// Unlike GetTechSaveData, a missing code is reported as level 0 without adding an
			// entry.
			Debug.LogWarning("Get NULL TechLevel: "+techCode);
			return 0;
		}
	}
	
	/// <summary>
	/// Returns the first building entry found; if several are building, which one comes back
	/// depends on dictionary enumeration order.
	/// </summary>
	public TechSaveData GetUpgradingTech()
	{
		foreach(var saveData in GameController.Data.techSaveDataDict.Values)
		{
			if (saveData.IsBuilding()) return saveData;
		}
		return null;
	}
	
	public int GetSecondsForOne(string techCode, int level)
	{
		// Valid levels run 0 to MAX_TECH_LEVEL-1, matching indexes into buildSeconds; -1 is
		// returned for a bad level or an unknown code.
		if (level < 0 || level > Constant.MAX_TECH_LEVEL-1)
		{
			Debug.LogWarning("Wrong Level :" + level);
			return -1;
		}
		if (GetTechData(techCode)!=null)
			return GetTechData(techCode).buildSeconds[level];
		return -1;
	}
	
	public TechSaveData GetUpgradingData()
	{
		foreach (var data in GameController.Data.techSaveDataDict.Values)
		{
			if (data.IsBuilding()) return data;
		}
		return null;
	}

	public TechSaveData GetTechSaveData(string techCode)
	{
		if (GameController.Data.techSaveDataDict.ContainsKey(techCode))
			return GameController.Data.techSaveDataDict[techCode];
		// A lookup of an unknown code adds a new entry to the saved dictionary.
		TechSaveData data = new TechSaveData(techCode);
		GameController.Data.techSaveDataDict.Add(techCode,data);
		return data;
	}
	
	public TechData GetTechData(string techCode)
	{
		// Linear search over the template array; the first matching code wins.
		for (int i=0;i<GameController.Data.techDataTemplate.Length;i++)
		{
			if (techCode == GameController.Data.techDataTemplate[i].techCode)
			{
				return GameController.Data.techDataTemplate[i];
			}
		}
		Debug.LogError("Count not find Tech Data "+techCode);
		return null;
	}
	
	/// <summary>
	/// The bonus is 4% of base attack per researched level, rounded. Base 50 at level 5 gives
	/// 50*5*0.04 = 10. A tech with no save entry is at level 0, which gives a bonus of 0.
	/// armyCode must be non-empty for Substring.
	/// </summary>
	public int GetATKAdd(string armyCode)
	{
		ArmyData data = GameController.Data.GetArmyTemplate(armyCode);
		int initATK = data.initAttack;
		int techLvl = 0;

		// E armies read TE7, T reads TE8 and F reads TE9; any other initial keeps level 0.
		// Rounding example: base 30 at level 1 gives 1.2, which rounds to 1.
		string initial = armyCode.Substring(0,1);
		if (initial=="E")
		{
			if (GameController.Data.techSaveDataDict.ContainsKey("TE7"))
				techLvl = GameController.Data.techSaveDataDict["TE7"].techLevel;
		}
		else if (initial=="T")
		{
			if (GameController.Data.techSaveDataDict.ContainsKey("TE8"))
				techLvl = GameController.Data.techSaveDataDict["TE8"].techLevel;
		}
		else if (initial=="F")
		{
			if (GameController.Data.techSaveDataDict.ContainsKey("TE9"))
				techLvl = GameController.Data.techSaveDataDict["TE9"].techLevel;
		}
		return Mathf.RoundToInt(initATK * techLvl*0.04f);
	}
	
	/// <summary>
	/// The bonus is 2% of base health per researched level, rounded. Base 200 at level 3 gives
	/// 200*3*0.02 = 12.
	/// </summary>
	public int GetHealthAdd(string armyCode)
	{
		ArmyData data = GameController.Data.GetArmyTemplate(armyCode);
		int initHealth = data.initHealth;
		int techLvl = 0;
		
		// E armies read TE1, T reads TE2 and F reads TE3; other initials give no bonus. An empty
		// armyCode makes Substring throw.
		string initial = armyCode.Substring(0,1);
		if (initial=="E")
		{
			if (GameController.Data.techSaveDataDict.ContainsKey("TE1"))
				techLvl = GameController.Data.techSaveDataDict["TE1"].techLevel;
		}
		else if (initial=="T")
		{
			if (GameController.Data.techSaveDataDict.ContainsKey("TE2"))
				techLvl = GameController.Data.techSaveDataDict["TE2"].techLevel;
		}
		else if (initial=="F")
		{
			if (GameController.Data.techSaveDataDict.ContainsKey("TE3"))
				techLvl = GameController.Data.techSaveDataDict["TE3"].techLevel;
		}
		return Mathf.RoundToInt(initHealth * techLvl*0.02f);
	}
}
