/*
 * Static game helpers: logging, transform tweaks, tests of horizontal distance against the main
 * camera, angle checks, level scaling, random name picking, and choosing a strike point that
 * covers the most live TeamA bodies within a width. Most distance tests compare only x positions.
 * GetSuperWeaponTarPosInTeamA gathers positions and passes them to GetTarPos, which sorts them
 * with Vector3Sorter and slides a window along x.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
public class Util
{
	public static void Log(string content)
	{
        Debug.Log(content);
	}
	
	public static string GetTimeLeftFromSeconds(int seconds)
	{
		// Formats as hh:mm:ss, with a day prefix from 86400 seconds on. For example, 3725 gives
		// 01:02:05.
		return System.TimeSpan.FromSeconds(seconds).ToString();
	}
	
	public static void SetLocalZ(Transform target,float z)
	{
		// localPosition returns a copy, so the copy is edited and then assigned back.
		Vector3 pos = target.localPosition;
		pos.z = z;
		target.localPosition = pos;
	}
	
	public static bool RandomFrameLimit()
	{
		return true;
	}
	
	public static bool IsVisiable(Vector3 pos1,Vector3 pos2,float range)
	{
		
		// Only the x distance counts; y and z are ignored.
		return Mathf.Abs(pos1.x-pos2.x)<=range;
	}
	
	public static bool IsVisiableInMainCamera(Vector3 pos)
	{
		Vector3 camPos = Camera.main.WorldToViewportPoint(pos);
		// Viewport x runs from 0 to 1 across the screen. Points exactly on an edge count as not
		// visible, and y is never checked.
		if(camPos.x>0 && camPos.x<1)
		{
			return true;
		}
		return false;
	}
	
	public static bool IsExactVisiableInMainCamera(Vector3 pos)
	{
		int maxW = 240;
		float dis = Camera.main.transform.position.x-pos.x;
		// True while pos lies within 240 units of the camera on x, inclusive at both ends.
		if(dis<-maxW || dis>maxW)
			return false;
		return true;
	}
	public static bool IsNearPos(Vector3 pos1,Vector3 pos2)
	{
		if(Mathf.Abs(pos1.x-pos2.x)>1 )
			return false;
		return true;
	}
	public static bool IsNearPos(Vector2 pos1,Vector2 pos2)
	{
		// Unlike the Vector3 overload, this uses full 2D distance. It compares squared length with
		// 40 squared to avoid a square root.
		if((pos2-pos1).sqrMagnitude<40*40)
			return true;
		return false;
	}
	
	public static int WhereThePos(Vector3 pos)
	{
		int range = 260;
		int result = 0;
		float dis = Camera.main.transform.position.x-pos.x;
		// Returns -1 when pos is more than 260 left of the camera, 1 when it is more than 260
		// right, and otherwise 0.
		if(dis>range)
			result = -1;
		else if(dis<-range)
			result = 1;
		else result = 0;
		return result;
	}
	
	public static bool IsSmallAngle(float angle)
	{
		int range = 20;
		bool  result = false;
		// Accepts angles near zero in either convention: between -20 and 20, or above 340 for
		// 0-360 angles. For example, 345 and -10 pass, and 30 fails.
		if(angle<0)
		{
			if(angle>-range)
				result = true;
		}
		else 
		{
			if(angle<range)
				result = true;
			else if(angle>360-range)
				result = true;
		}
		return result;
	}
	
	public static bool IsNeedToRotateSmooth(float eulerAngleZ,float worldAngleZ)
	{
		int range = 20;
		// Moves a negative world angle into 0-360 before comparing; for example, -30 becomes 330.
		if(worldAngleZ<0)
			worldAngleZ = 360f+worldAngleZ;
		if(Mathf.Abs(eulerAngleZ-worldAngleZ)<range)
			return false;
		return true;
	}
	public static bool IsInAttackRange(Vector3 pos1,Vector3 pos2,float range)
	{
		// Widens range by 18 percent; range 100 accepts x distances below 118.
		return Mathf.Abs(pos1.x-pos2.x)<range*1.18f;
	}
	
	public static void Center(Transform trans)
	{
		Vector3 pos = trans.localPosition;
		pos.x = 0;
		trans.localPosition = pos;
	}
	
	private static float CalAng(Vector3 curPos,Vector3 tarPos,int dir)
	{
		// A target behind the facing direction yields 0.
		if(dir*(tarPos.x-curPos.x)<0)
		{
			return 0;
		}
		float slope = Mathf.Abs((tarPos.y-curPos.y)/(tarPos.x-curPos.x));
		// Slope angle in degrees, capped at 30. For example, a rise of 10 over a run of 10 gives
		// 45, which is capped to 30.
		float ang = Mathf.Atan(slope)*180/Mathf.PI;
		float result = 0;
		if(ang>30)
			ang = 30;
		// The sign flips with dir. Any dir other than 1 or -1 returns 0.
		if(dir == 1)
		{
			if(tarPos.y>curPos.y)
			{
				result = ang;
			}
			else {
				result = -ang;
			}
		}
		else if(dir == -1) {
			if(tarPos.y>curPos.y)
			{
				result = -ang;
			}
			else {
				result = ang;
			}	
		}
		return result;
	}
	
	public static float CalLevelUp(int initVal,float ratio,int nextLevel)
	{
		if(nextLevel == 1)
			return initVal;
		// Grows with n(n-1)/2. For example, initVal 10, ratio 0.5 and nextLevel 3 give
		// 10+3*2*0.5*10*0.5 = 25. nextLevel 1 would give initVal by either branch.
		return initVal+nextLevel*(nextLevel-1)*0.5f*initVal*ratio;
	}
	
	public static Vector3 GetSuperWeaponTarPosInTeamA(int _width,ref int coverCount)
	{
		List<BaseBody> bodys = TeamA.Instance.GetBodys();
		List<Vector3> posList = new List<Vector3>();
		for(int i=0;i<bodys.Count;i++)
		{
			// Only non-null bodies with positive health and an active game object become
			// candidates.
			if(bodys[i] != null && bodys[i].__health>0 && bodys[i].gameObject.active)
				posList.Add(bodys[i].transform.position);
		}
		
		return GetTarPos(posList,_width,ref coverCount);
	}
	
	public static string[] GetRealNames(string[] nameGroups,int[] cntInGroup)
	{
		string[] _names = null;
		int totalCnt = 0;
		for(int i=0;i<cntInGroup.Length;i++)
			totalCnt += cntInGroup[i];
			
		int nameCount = 0;
		_names = new string[totalCnt];
		for(int i=0;i<cntInGroup.Length;i++)
		{
			int curCnt = cntInGroup[i];
			string[] groupNames = nameGroups[i].Split(new char[]{','});
			int curMaxLimit = groupNames.Length;
			bool[] existNames = new bool[curMaxLimit];
			
			// Clamps the request to the group size and writes the clamp back into cntInGroup, so
			// the caller learns how many names each group gave.
			if(curCnt>groupNames.Length){
				curCnt = groupNames.Length;
				cntInGroup[i] = curCnt;
			}
			int picked = 0;
			// Draws random indices and retries on repeats until curCnt distinct names are taken;
			// existNames marks the names already used.
			while(picked<curCnt) {
				int randomIndex = UnityEngine.Random.Range(0,curMaxLimit);
				if(existNames[randomIndex])
					continue;
				_names[nameCount] = groupNames[randomIndex];
				picked++;
				nameCount++;
				existNames[randomIndex] = true;
			}
		}
		// Trims the slots left empty by clamped groups. For example, requests {2,5} against groups
		// of 3 and 4 names allocate 7 slots and keep 6.
		Array.Resize(ref _names, nameCount);
		return _names;
	}
	public static int GetUpgradePriceWithNameAndLevel(string _armyName,int _level)
	{
		// Prices the following level: k1*(level+1)^3+k2. For example, k1 2, k2 5 and level 1 give
		// 2*8+5 = 21.
		_level++;
		int[] data = (int[])BaseData.ARMY_DATA[_armyName];
		int k1 = data[0];
		int k2 = data[1];
		return k1*_level*_level*_level+k2;
	}
	
	public static int GetKillExpWithNameAndLevel(string _armyName,int _level)
	{
		int[] data = (int[])BaseData.ARMY_DATA[_armyName];
		int k1 = data[0];
		int k2 = data[1];
		// Level is scaled by 0.75 and rounded; level 4 counts as 3.
		return k1*Mathf.RoundToInt((_level*0.75f))+k2;
	}
	
	public static int GetItemLevelByName(string _name)
	{
		string[] _names = _name.Split(new char[]{'_'});
		// Parses the part after the first underscore; a name with no underscore throws.
		return int.Parse(_names[1]);
	}
	public static Vector3 GetTarPos(List<Vector3> posList,int _width,ref int coverCount)
	{
		// Null or empty input reports zero coverage and the origin.
		if(posList == null || posList.Count == 0)
		{
			coverCount = 0;
			return Vector3.zero;
		}
			
		// Sorts in place, so the caller's list is reordered.
		posList.Sort(new Vector3Sorter());
		int bestCount = 0;
		int windowEnd = 0;
		Vector3 bestFirst = posList[0];
		Vector3 bestLast = posList[0];
		for(int i=0;i<posList.Count;i++)
		{
			// Points from i up to windowEnd lay within width of an earlier start, and sorted x
			// keeps them within width of i, so counting resumes at windowEnd instead of
			// rescanning.
			int count = windowEnd-i;
			for(int j=windowEnd;j<posList.Count;j++)
			{
				Vector3 pos = posList[j];
				if((pos.x-posList[i].x)>_width)
				{
					break;
				}
				else
				{
					count++;
					windowEnd++;
				}
			}
			
			// Using >= lets a later window win ties.
			if(count>=bestCount)
			{
				bestCount = count ;
				bestFirst = posList[i];
				bestLast = posList[windowEnd-1];
			}
		}
		
		coverCount = bestCount;
		// Returns the midpoint of the best window's ends. For example, x values 0, 10 and 50 with
		// width 20 give counts 2, 1 and 1, so the result has x 5.
		return (bestFirst+bestLast)*0.5f;
	}
	public static bool IsInControlArea(Vector3 pos)
	{
		if(!IsVisiableInMainCamera(pos))
			return false;
		if(TeamA.Instance ==null)
			return false;
		return true;
	}
	
	public static float GetGunFireInterval()
	{
		// Scales the base interval by the current timeScale.
		return BaseData.GUN_FIRE_TIME*Time.timeScale;
	}
}
