/*
 * Gathers the event and quest entry points that GooglePlayServicesHandler hands out through its
 * Events property. Every method here has an empty body, so calls return at once and none of the
 * given callbacks is invoked; the three callback fields are never assigned in this class.
 */
using UnityEngine;
using GooglePlayGames;
using System;

//QUESTS
using GooglePlayGames.BasicApi.Quests;
using GooglePlayGames.BasicApi;

public class GooglePlayServicesEvents  {

	public void IncrementEvent(string id, int quantity)
	{
	}

	public void ShowAllQuestsUI2()
	{
	}
	public void ShowAllQuestsUI(Action<IQuest> Questcallback , Action<IQuestMilestone> Milestonecallback)
	{
	}
	public void AcceptQuest(IQuest toAccept,Action<IQuest> callback){
	} 
	public void ClaimMilestone(IQuestMilestone toClaim,Action<IQuestMilestone> callback){
	}
	Action<IQuest> _AcceptQuestCallback;
	Action<IQuestMilestone> _ClaimMilestoneCallback;


	public void GetQuests(Action<System.Collections.Generic.List<IQuest>> callback,bool checkconnection)
    {
    }

	Action<System.Collections.Generic.List<IQuest>> _GetQuestsCallback;

	void GetQuestsCallback(ResponseStatus status,System.Collections.Generic.List<IQuest> list){
	}
}
