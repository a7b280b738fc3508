/*
 * Gathers gameplay events from GameMessenger into counters and flags, then pushes them to Google
 * Play achievements every five seconds and again at the end of each race. Distance builds up in
 * metres. Whole kilometres are sent as achievement increments and moved into a second counter,
 * which feeds the distance leaderboard at race end. Metres not yet reported are kept in
 * PlayerPrefs between sessions. The listeners added in Start are removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;

public class AchievementsManager : MonoBehaviour
{
	/// <summary>
	/// Metres not yet reported. Only the part under one whole kilometre is carried from one report
	/// to the next.
	/// </summary>
	private int _distancemts;
	/// <summary>
	/// Metres already counted toward achievements but not yet sent to the leaderboard. It only ever
	/// grows by multiples of 1000 and is not persisted.
	/// </summary>
	private int _totaldistancemts;
	/// <summary>
	/// Checkpoints reached in the current race. Init resets it at race end.
	/// </summary>
	private int _checkpoints=0;
	/// <summary>
	/// These one-shot flags are set by events and cleared by every ReportAchievements call. So each
	/// event is reported in the next cycle and then dropped.
	/// </summary>
	private bool _firstOvertake=false;
	private bool _extremedie=false;
	private bool _buybike=false;
	private bool _ChangePaint=false;
	// Use this for initialization
	void Start ()
	{
		// Restores the metres that had not been reported when the last session ended, so a partial
		// kilometre isn't lost.
		_distancemts=PlayerPrefs.GetInt("distancemts",0);
		GameMessenger.AddListener(GameMessageType.endIngame,onEndIngame);
		GameMessenger.AddListener(GameMessageType.distancemts,ondistance);
		GameMessenger.AddListener(GameMessageType.checkpoint,oncheckpoint);
		GameMessenger.AddListener(GameMessageType.overtake,onovertake);
		GameMessenger.AddListener(GameMessageType.extremedie,onextremedie);
		GameMessenger.AddListener(GameMessageType.buybike,onbuybike);
		GameMessenger.AddListener(GameMessageType.changepaint,onchangepaint);
		// Periodic reporting, so achievements update during a race and not only when it ends.
		StartCoroutine(iReportEvents());

	}

	void OnDestroy(){

		// Saves the metres not yet reported, so they count toward the next session's first
		// kilometre.
		PlayerPrefs.SetInt("distancemts",_distancemts);
		GameMessenger.RemoveListener(GameMessageType.endIngame,onEndIngame);
		GameMessenger.RemoveListener(GameMessageType.distancemts,ondistance);
		GameMessenger.RemoveListener(GameMessageType.checkpoint,oncheckpoint);
		GameMessenger.RemoveListener(GameMessageType.overtake,onovertake);
		GameMessenger.RemoveListener(GameMessageType.extremedie,onextremedie);
		GameMessenger.RemoveListener(GameMessageType.buybike,onbuybike);
		GameMessenger.RemoveListener(GameMessageType.changepaint,onchangepaint);
	}

	void Init()
	{
		_checkpoints=0;
	}

	/// <summary>
	/// Reports once immediately, then once every five seconds, for as long as the component lives.
	/// </summary>
	IEnumerator iReportEvents()
	{
		while (true) {
			ReportAchievements();
			yield return new WaitForSeconds(5.0f);
		}

	}

	// Update is called once per frame
	void Update ()
	{

	}


	void ondistance(int metros)
	{
		{
			_distancemts+=metros;
		}
	}
	void oncheckpoint()
	{
		_checkpoints++;
	}
	void onovertake(int i)
	{
		// An overtake only counts when the player's bike is faster than
		// Common.Achievement_FirstOvertakeMinVel.
		if (Game.Instance.getPlayerBikeController().Speedometer.KPH > Common.Achievement_FirstOvertakeMinVel)
			_firstOvertake=true;
	}
	void onextremedie()
	{
		_extremedie=true;
		Debug.Log("onextremedie");
	}
	void onbuybike()
	{
		_buybike=true;
	}
	void onchangepaint()
	{
		_ChangePaint=true;
	}
	/// <summary>
	/// ReportAchievements runs first, so its whole kilometres reach _totaldistancemts before the
	/// leaderboard report. Init runs last, so this race's checkpoint count is reported before it
	/// resets.
	/// </summary>
	void onEndIngame()
	{
		ReportAchievements();
		ReportLeaderboards();
		Init();
	}

	void ReportLeaderboards(){

		// _totaldistancemts is always a multiple of 1000. For example, 3000 sends a score of 3 and
		// leaves 0. The score is the kilometres gathered since the last leaderboard report.
		int pasoKMs = (int)((float)_totaldistancemts / 1000);

		GooglePlayServicesHandler.Instance.Achievements.ReportScore(pasoKMs,Common.IDLeaderBoard_DistanceKms);
		_totaldistancemts -= (pasoKMs * 1000);
	}
	void ReportAchievements()
	{
		// The test is strict, so exactly 1000 metres waits for more. For example, 2750 gives
		// pasoKMs 2: each of the five distance achievements goes up by 2, 2000 moves to
		// _totaldistancemts, and 750 stays.
		if (_distancemts > 1000)
		{
			int pasoKMs = (int)((float)_distancemts / 1000);
			GooglePlayServicesHandler.Instance.Achievements.IncrementAchievement(Common.IDAchievement_Distance10Kms,pasoKMs);
			GooglePlayServicesHandler.Instance.Achievements.IncrementAchievement(Common.IDAchievement_Distance25Kms,pasoKMs);
			GooglePlayServicesHandler.Instance.Achievements.IncrementAchievement(Common.IDAchievement_Distance50Kms,pasoKMs);
			GooglePlayServicesHandler.Instance.Achievements.IncrementAchievement(Common.IDAchievement_Distance100Kms,pasoKMs);
			GooglePlayServicesHandler.Instance.Achievements.IncrementAchievement(Common.IDAchievement_Distance500Kms,pasoKMs);
			_totaldistancemts+=(pasoKMs*1000);

			_distancemts-=(pasoKMs*1000);
		}
		// The tiers are cumulative. Three checkpoints unlock tiers 1 to 3. They are re-sent every
		// cycle until Init clears the count.
		if (_checkpoints > 0)
		{
			GooglePlayServicesHandler.Instance.Achievements.UnlockingAchievement(Common.IDAchievement_Checkpoint1);
		}
		if (_checkpoints > 1)
		{
			GooglePlayServicesHandler.Instance.Achievements.UnlockingAchievement(Common.IDAchievement_Checkpoint2);
		}
		if (_checkpoints > 2)
		{
			GooglePlayServicesHandler.Instance.Achievements.UnlockingAchievement(Common.IDAchievement_Checkpoint3);
		}
		if (_checkpoints > 3)
		{
			GooglePlayServicesHandler.Instance.Achievements.UnlockingAchievement(Common.IDAchievement_Checkpoint4);
		}
		if (_checkpoints > 4)
		{
			GooglePlayServicesHandler.Instance.Achievements.UnlockingAchievement(Common.IDAchievement_Checkpoint5);
		}
		if (_firstOvertake)
		{
			GooglePlayServicesHandler.Instance.Achievements.UnlockingAchievement(Common.IDAchievement_FirstOvertake);
		}
		_firstOvertake=false;
		if (_extremedie)
		{
			GooglePlayServicesHandler.Instance.Achievements.UnlockingAchievement(Common.IDAchievement_ExtremeDie);
		}
		_extremedie=false;
		if (_buybike)
		{
			GooglePlayServicesHandler.Instance.Achievements.UnlockingAchievement(Common.IDAchievement_BuyBike);
		}
		_buybike=false;
		// Several paint changes within one five-second cycle still add just 1, because the flag is
		// a bool.
		if (_ChangePaint)
		{
			GooglePlayServicesHandler.Instance.Achievements.IncrementAchievement(Common.IDAchievement_ChangePaint,1);
		}
		_ChangePaint=false;
		 
	}

}
