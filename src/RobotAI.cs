/*
 * Drives the enemy side on timers started by Init. Init picks a row of wave-size odds from the
 * commander level, collects the player's unit types one level higher, and schedules three loops.
 * AddEnemyMain rolls whether a wave spawns and how large, ControlMember sends enemy units out of
 * camp when too many gather, and SparkSuperWeapon may call a bomber strike. Each loop reschedules
 * itself with Invoke, and the game-end event cancels every pending call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using I2.Loc;

#pragma warning disable 0618
public class RobotAI : MonoBehaviour
{
	/// <summary>
	/// Each amountProb row holds percentage chances for wave sizes 2, 3, 4 and 5. The row index is
	/// cmdLevel / 25 rounded down, so five rows cover levels 0 to 124.
	/// </summary>
	private int[] amount = {2,3,4,5};
	private int[][] amountProb = { new int[] { 40, 35, 24, 1}, new int[] { 20, 35, 32, 13 }, new int[] { 11, 51, 32, 6 }, new int[] { 5, 38, 42, 15 }, new int[] { 0, 47, 38, 15 } };
	private int[] amountProbFix;
	private int amountAddProb1Camp = 5;

	private List<string> armyNames = new List<string>();
	private List<int> armyLevels = new List<int>();
	public int cmdLevel = 0;

	private int createInterval = 9;
	private int curCreateProb = 30;
    private void OnEnable()
    {
		GameManager.OnGameEnd += GameManager_OnGameEnd;
    }

    private void GameManager_OnGameEnd(bool ifWin)
    {
        CancelInvoke();
    }
    private void OnDisable()
    {
		GameManager.OnGameEnd -= GameManager_OnGameEnd;
    }

    public void Init(UserData userData)
	{
		armyNames.Clear();
		armyLevels.Clear();
		cmdLevel = userData.level;
		amountProbFix = new int[4];
		amountProbFix[0] = 0;
		// amountProbFix holds running totals of the first three chances as lower bounds; row 0
		// gives {0, 40, 75, 99}.
		for(int i = 1; i < amountProbFix.Length; ++i)
		{
			amountProbFix[i] = amountProbFix[i - 1] + amountProb[Mathf.FloorToInt(cmdLevel / 25f)][i - 1];
		}
		foreach(string armyName in userData.teamDataDict.Keys)
		{
			if( armyName.Substring(0, 1)=="C" || armyName.Substring(0, 1)=="D")
				continue;

			armyNames.Add(armyName);
			int level = userData.teamDataDict[armyName].GetLevel();
			// Enemies come one level above the player's units, but no higher than MAX_ARMY_LEVEL.
			if(level + 1 <= Constant.MAX_ARMY_LEVEL)
			{
				level += 1;
			}

			armyLevels.Add(level);

		}

		if(cmdLevel < 10)
		{
			createInterval = 11;
		}
		else if(cmdLevel < 20)
		{
			createInterval = 10;
		}
		else if(cmdLevel < 30)
		{
			createInterval = 9;
		}
		else
		{
			createInterval = 8;
		}

		Invoke("AddEnemyMain", createInterval);
		InvokeRepeating("ControlMember", 5, 8);
		// The first strike comes sooner at higher levels: level 20 waits 60 - 12 = 48 seconds.
		Invoke("SparkSuperWeapon", 60 - Mathf.RoundToInt(cmdLevel * 0.6f));

	}

	public void ControlMember()
	{
		if(MiniMap._instance == null)
		{
			return;
		}
		Dictionary<int, Transform> teamBTrans = MiniMap._instance.teamBTrans;
		Dictionary<int, Transform> teamBTrans2 = MiniMap._instance.teamBTrans2;
		int memberCount = 0;
		foreach (KeyValuePair<int, Transform> entry in teamBTrans)
		{
			if(entry.Value == null)
				continue;
			BaseBody body = entry.Value.GetComponent<BaseBody>();
			if(body != null && !body.ignoreCamp)
			{
				memberCount++;
			}
		}
		foreach (KeyValuePair<int, Transform> entry in teamBTrans2)
		{
			if(entry.Value == null)
				continue;
			BaseBody body = entry.Value.GetComponent<BaseBody>();
			if(body != null && !body.ignoreCamp)
			{
				memberCount++;
			}
		}
		// A count of 14 gives 50 + 4 * 5 = 70% to send every counted unit out with direction -1;
		// setting ignoreCamp then drops those units from later counts.
		if(memberCount > 10)
		{
			int prob = 50 + (memberCount - 10) * 5;
			int roll =Random.Range(0, 100);
			if(roll < prob)
			{
				foreach (KeyValuePair<int, Transform> entry in teamBTrans)
				{
					if(entry.Value == null)
						continue;
					BaseBody body = entry.Value.GetComponent<BaseBody>();
					if(body != null && !body.ignoreCamp)
					{
						body.StayInCamp(false, 0f);
						body.ResetDirection(-1);
						body.ignoreCamp = true;
					}
				}
				foreach (KeyValuePair<int, Transform> entry in teamBTrans2)
				{
					if(entry.Value == null)
						continue;
					BaseBody body = entry.Value.GetComponent<BaseBody>();
					if(body != null && !body.ignoreCamp)
					{
						body.StayInCamp(false, 0f);
						body.ResetDirection(-1);
						body.ignoreCamp = true;
					}
				}
			}

		}
	}

	public int GetAmount()
	{
		int prob = Random.Range(0, 100);
		int ret = 1;
		// Scans from the top bound down and takes the first bound the roll reaches; with row 0, a
		// roll of 80 gives 4 and a roll below 40 gives 2.
		for (int i = amountProbFix.Length - 1; i >= 0; --i )
		{
			if (prob >= amountProbFix[i])
			{
				ret = amount[i];
				break;
			}
		}

		int campAAmount = BaseCampManager.Instance.GetCampACount();
		int campBAmount = BaseCampManager.Instance.GetCampBCount();

		// When the player holds more camps, a second roll can force the largest wave. Row 0 with a
		// gap of two camps gives 1 + 2 * 5 = 11%.
		if (campAAmount > campBAmount)
		{
			int fixedProb = amountProb[Mathf.FloorToInt(cmdLevel / 25f)][amountProb[Mathf.FloorToInt(cmdLevel / 25f)].Length - 1] + (campAAmount - campBAmount) * amountAddProb1Camp;
			prob = Random.Range(0, 100);
			if (prob < fixedProb)
			{
				ret = amount[amount.Length - 1];
			}

		}


		return ret;
	}

	private void AddEnemyMain()
	{
		int prob = Random.Range(0, 100);
		// A failed roll retries in 3 seconds at a chance 25 points higher, so 30, 55, 80, then
		// 105, which always passes. A success resets the chance to 50 and waits createInterval.
		if( prob < curCreateProb)
		{
			int waveSize = GetAmount();
			if(waveSize > 3)
			{
				MessageManager.Instance.Message(LocalizationManager.GetTermTranslation("ENERMY_REINFORCE_APPROCH"), MessageManager.redColor);
			}
			StartCoroutine(AddEnemy(waveSize));
			curCreateProb = 50;
			Invoke("AddEnemyMain", createInterval);
		}
		else
		{
			curCreateProb += 25;
			Invoke("AddEnemyMain", 3);
		}
	}

	private int GetE1Level()
	{
		// Level 12 gives 2.4, rounded to 2; the result is clamped to 1 through
		// MAX_ARMY_LEVEL_INGAME.
		int level = Mathf.RoundToInt(cmdLevel / 5f);
		if(level < 1)
		{
			return 1;
		}
		else if(level > BaseData.MAX_ARMY_LEVEL_INGAME)
		{
			return BaseData.MAX_ARMY_LEVEL_INGAME;
		}

		return level;
	}

	public void AutoBuildE1()
	{
		int level = GetE1Level();
		if(TeamB.Instance)
		{
			TeamB.Instance.AddMember("E1", null, (byte)level);		
		}
	}

	public void SparkSuperWeapon()
	{
		bool fired = false;
		int cnt = 0;
		int attackValue = 300;
		Vector3 targetPos = Util.GetSuperWeaponTarPosInTeamA(attackValue, ref cnt);
		Debug.Log("------ SparkSuperWeapon() --------  " + cnt);
		// At least 5 counted targets are needed. The roll passes from 0 to prob inclusive, so 5
		// targets give a 21% chance and each extra target adds 5.
		if( cnt >= 5)
		{
			int prob = 20 + (cnt - 5) * 5;
			int roll = UnityEngine.Random.Range(0, 100);
			if( roll <= prob )
			{
				MessageManager.Instance.Message(LocalizationManager.GetTermTranslation("TEAMB_SUPER_READY"), MessageManager.redColor);
				StartCoroutine(FireSuperWeapon(targetPos, 0.1f));

				Vector3 centerPos = targetPos;
				centerPos.y += 320;
				RaycastHit hit;
				if( Physics.Raycast( centerPos, -Vector3.up, out hit, 320 * 2, BaseData.SCAN_LAYER_TERRAIN))
				{
					centerPos = hit.point;
					centerPos.y += 55;
				}
				fired = true;
					
			}
		}

		// After a strike the next check waits 60 - cmdLevel * 0.4 seconds, rounded; otherwise it
		// retries every 10 seconds.
		if( fired)
		{
			Invoke("SparkSuperWeapon", 60 - Mathf.RoundToInt(cmdLevel * 0.4f));
		}
		else
		{
			Invoke("SparkSuperWeapon", 10);

		}
	}

	private IEnumerator FireSuperWeapon(Vector3 tarPos, float delay)
	{
        GameController.Sound.PlaySound("Sound/Game/GairRaid", tarPos);
		yield return new WaitForSeconds(delay);
		GameObject spawnObj = Instantiate(Resources.Load("Super/SuperSpawner")) as GameObject;
		spawnObj.transform.localScale = Vector3.one;
		// With direction -1 the bombers scan SCAN_LAYER_A, and their kills pay no exp or gold.
		spawnObj.GetComponent<SuperSpawner>().Init(SuperWeapon.M1, -1, tarPos);

	}

	private IEnumerator AddEnemy(int _amount)
	{
		int i = 0;
		for(i = 0; i < _amount; ++i)
		{
			// armyNames and armyLevels are filled in step, so one index picks a unit and its
			// level.
			int randIndex = Random.Range(0, armyNames.Count);
			string _enemyName = armyNames[randIndex];
			byte _enemyLevel = (byte)armyLevels[randIndex];

			if(TeamB.Instance)
			{
				TeamB.Instance.AddMember(_enemyName, null, _enemyLevel);
			}
			yield return new WaitForSeconds(0.8f);

		}
	}
}
