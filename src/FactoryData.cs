/*
 * Tracks one army type's training queue as a unit count, a total of seconds and a start time. The
 * per-unit time comes from GameController.Factory. RefreshFactory turns elapsed time into finished
 * units, hands them to GameController.Data, and calls RemoveFactoryData once the queue empties.
 * Partial delivery moves startTime forward by the delivered time, so later refreshes, time-left
 * and gem cost measure only what remains.
 */
using UnityEngine;
using System;

[Serializable]
public class FactoryData 
{
	public string armyCode;
	public int totalCount;
	public int secondsTotal;	//建造完所需的总时间
	public DateTime startTime;
	public DateTime createTime;		//开始建造时的时间 
	
	public FactoryData( string _armyCode, int _startCount )
	{
		armyCode = _armyCode;
		totalCount = _startCount;
		startTime = DateTime.Now;

        // Total time is the count times the per-unit seconds; e.g. 3 units at 20 s each give 60.
        secondsTotal = _startCount * GameController.Factory.GetSecondsForOne(armyCode);
    }

	public FactoryData( string _armyCode, int _totalCount, DateTime _startTime, int totalSeconds )
	{
		armyCode = _armyCode;
		totalCount = _totalCount;
		startTime = _startTime;
		secondsTotal = totalSeconds;
	}

	//添加一个创建数
	public void AddCount( int count )
	{
		totalCount += count;
        secondsTotal += count * GameController.Factory.GetSecondsForOne(armyCode);
    }

	public bool IsComplete()
	{
		if( IsBuilding() )
		{
			return false;
		}
		
		return true;
	}

	public bool IsBuilding()
	{
		// Both counters must be positive; RefreshFactory zeroes both when the queue finishes.
		if (totalCount > 0 && secondsTotal > 0)
		{
			return true;
		}
        
		return false;
	}

	//刷新兵營, 已完成的兵传送回GameController.Data
	public void RefreshFactory()
	{
		
		int elapsedSeconds;
        
		DateTime now = DateTime.Now;
		TimeSpan tsRange = now.Subtract(startTime);
		elapsedSeconds = (int)(tsRange.TotalSeconds) + 1;	//誤差修正
        // Counts whole units only; e.g. 44.6 s elapsed becomes 45 after the +1, which at 20 s per
        // unit finishes 2 units, and the leftover 5 s carry over from the advanced start.
        int finishedCount = Mathf.FloorToInt((float)elapsedSeconds / GameController.Factory.GetSecondsForOne(armyCode) );
        Debug.Log(elapsedSeconds + " / " + GameController.Factory.GetSecondsForOne(armyCode));
		//训练的部队已经超过总部队数
		if(finishedCount >= totalCount)
		{
			//传送
			GameController.Data.AddTeamData(armyCode, totalCount);
			totalCount = 0;
			secondsTotal = 0;
			//移除工厂
			GameController.Factory.RemoveFactoryData(armyCode);
		}
		else
		{
			// Otherwise finished units are delivered, and their time moves from the remaining total
			// to the start, so they are not counted again.
			totalCount -= finishedCount;
			int deliveredSeconds = finishedCount * GameController.Factory.GetSecondsForOne(armyCode);
			secondsTotal -= deliveredSeconds;
			startTime = startTime.AddSeconds(deliveredSeconds);
			GameController.Data.AddTeamData(armyCode, finishedCount);
		}
	}//RefreshFactory

	//刷新兵營, 已完成的兵传送回GameController.Data, 处理时间过剩的情况
	public int RefreshFactory(int seconds)
	{
        
		// Same split as the clock-based version, but driven by the given seconds; e.g. 70 s at 20
		// s each finishes 3. When the queue finishes, the seconds beyond secondsTotal are
		// returned; e.g. 100 s against a 60 s total returns 40.
		int finishedCount = Mathf.FloorToInt((float)seconds / GameController.Factory.GetSecondsForOne(armyCode));
		int remainSeconds = 0;
        
		//训练的部队已经超过总部队数
		if(finishedCount >= totalCount)
		{
			//传送
			GameController.Data.AddTeamData(armyCode, totalCount);
			//余余下来的时间
			remainSeconds = seconds - secondsTotal;

			totalCount = 0;
			secondsTotal = 0;
			//移除工厂
			GameController.Factory.RemoveFactoryData(armyCode);
		}
		else
		{
			totalCount -= finishedCount;
			int deliveredSeconds = finishedCount * GameController.Factory.GetSecondsForOne(armyCode);
			secondsTotal -= deliveredSeconds;
			startTime = startTime.AddSeconds(deliveredSeconds);
			GameController.Data.AddTeamData(armyCode, finishedCount);
            remainSeconds = 0;
		}
        
		return remainSeconds;
	}//RefreshFactory

	public int GetSpeedUpCost()
	{
		DateTime now = DateTime.Now;
		// Completion is startTime plus the remaining total, which stays correct because partial
		// deliveries advance startTime.
		DateTime completeTime = startTime.AddSeconds((double)secondsTotal);
		TimeSpan tsRange = completeTime - now;
        
		float buildMin = (float)tsRange.TotalMinutes;
        
		return Utils.GetSpeedUpGems(buildMin);
	}

	public int GetTimeLeftSeconds()
	{
		DateTime now = DateTime.Now;
		DateTime completeTime = startTime.AddSeconds((double)secondsTotal);
		TimeSpan tsRange = completeTime - now;
		
		// Truncates toward zero and turns negative once the completion time has passed.
		return (int)tsRange.TotalSeconds;
	}
}
