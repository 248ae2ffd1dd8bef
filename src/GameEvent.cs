/*
 * Central event hub, reached through Singleton<GameEvent>. Each public event has a lowercase
 * method that raises it only when it has subscribers, so raising an event with no subscribers does
 * nothing. Handlers run one after another on the caller's thread, and an exception in one stops
 * the handlers after it.
 */
using UnityEngine;
using DG.Tweening;

public class GameEvent : Singleton<GameEvent>
{
	/// <summary>
	/// Every event uses this parameterless delegate, so events carry no data to their handlers.
	/// </summary>
	public delegate void GameEvents();

	public event GameEvents ReadyRun;
	
	public event GameEvents StartRun;

	public event GameEvents FinishRun;

	public event GameEvents HeroDie;

	public event GameEvents Revive;

	public event GameEvents OverRun;

	public event GameEvents ArriveEnd;
    
    public event GameEvents RewardedForAD;

    public event GameEvents FirstRun;

	public void readyRun()
	{
		if (ReadyRun != null) {
			ReadyRun ();
		}
	}
	
	public void startRun()
	{
		if(StartRun != null)
		{
			StartRun();
		}
	}
	
	public void heroDie()
	{
		if(HeroDie != null)
		{
			HeroDie();
		}
	}
	
	public void revive()
	{
		if(Revive != null)
		{
			Revive();
		}
	}
	
	public void finishRun()
	{
		if(FinishRun!=null)
		{
			FinishRun();
		}
	}
	
	public void overRun()
	{
		if(OverRun!=null)
		{
			OverRun();
		}
	}

	public void arriveEnd()
	{
		if (ArriveEnd != null) 
		{
			ArriveEnd ();
		}
	}

    public void rewardedForAD()
    {
        if (RewardedForAD != null)
        {
            RewardedForAD();
        }
    }

    public void firstRun()
    {
        if (FirstRun != null)
        {
            FirstRun();
        }
    }
}
