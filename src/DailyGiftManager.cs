/*
 * Runs a five-step daily gift cycle kept in PlayerPrefs: the current gift index and the time the
 * next gift becomes available. SetNextGift advances the index, wrapping from day5 back to day1. It
 * then computes the next availability time and schedules a notification for it. GiveGift pays out
 * a gift. Day 5 gives the cheapest unowned bike priced at least cMinBikePrice, or coins when no
 * bike qualifies. A single instance is kept in a static field.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DailyGiftManager : MonoBehaviour
{
	const int cMinBikePrice = 13000;

	static DailyGiftManager s_instance = null;

	public static DailyGiftManager Instance { get { return s_instance; } }

	/// <summary>
	/// The first instance becomes the shared one. Any later copy destroys its whole GameObject.
	/// </summary>
	void Awake()
	{
		if (s_instance == null)
			s_instance = this;
		else
			Destroy(gameObject);
	}

	void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	public void SetNextGift()
	{
		eDailyGift gift = GetGift();
		// For example, day5 plus one is past day5, so the index wraps to day1.
		int nextGift = (int)gift + 1;
		if (nextGift > (int)eDailyGift.day5)
			nextGift = (int)eDailyGift.day1;
		
		PlayerPrefs.SetInt("DailyGiftIndex", nextGift);

		DateTime nextDate = GetTime();

		// counting from device's time
		if(nextDate < DateTime.Now) {
			nextDate = DateTime.Now;
		}

		// Times before 10 o'clock move forward to the 10 o'clock hour and keep their minutes. For
		// example, 07:30 becomes 10:30, then the next day's 10:30 after AddDays.
		if(nextDate.Hour < 10) {
			nextDate = nextDate.AddHours(10 - nextDate.Hour);   // to start counting from 10am
		}
		nextDate = nextDate.AddDays(1);	// add new day

		string strNextDate = Configuration.Instance.Time.DateTimeUnParse(nextDate);

		PlayerPrefs.SetString("DailyGiftNextTime", strNextDate);
		
		Debug.Log("DailyGiftNextTime " + nextDate);

		// set Daily Gift notification
		NotificationSchedduler.instance.SetDailyGiftNotification( (int)(nextDate - DateTime.Now).TotalHours +1);
	}

	public DateTime GetTime()
	{
		string strTime = PlayerPrefs.GetString("DailyGiftNextTime", string.Empty);
		DateTime time = Configuration.Instance.Time.DateTimeParse(strTime);
		return time;
	}

	public eDailyGift GetGift()
	{
		// When no index has been stored, day1 is used.
		return (eDailyGift)PlayerPrefs.GetInt("DailyGiftIndex", (int)eDailyGift.day1);
	}

	public int GetGiftCoins(eDailyGift gift)
	{
		int giftValue = 0;

		switch(gift)
		{
		case eDailyGift.day1:
			giftValue = 1500;
		break;
		case eDailyGift.day2:
			giftValue = 3000;
		break;
		case eDailyGift.day3:
			giftValue = 6000;
		break;
		case eDailyGift.day4:
			giftValue = 10000;
		break;
		case eDailyGift.day5:
			giftValue = 60000;
		break;
		// Any other value pays 0 coins, so GiveGift gives nothing for it.
		default:
		break;
		}

		return giftValue;
	}

	public GameObject GetGiftBike()
	{
		GameObject giftBike = null;

		List<GameObject> qualifyingBikes = new List<GameObject>();
		// Qualifying bikes cost at least cMinBikePrice and are not yet bought in MyStore.
		foreach(GameObject bike in PrefabsList.Instance.getBikes()) {
			if((bike.GetComponent<CarAccesories>().Price.Quantity >= cMinBikePrice) 
				&& 	!MyStore.Instance.FindCar(bike.GetComponent<CarController>().getCarType()).IsBought()) 
			{
				giftBike = bike;
				qualifyingBikes.Add(bike);
			}
		}

		// The cheapest qualifying bike wins. When none qualify, the result stays null.
		if(giftBike != null) {
			foreach(var bike in qualifyingBikes) {
				if(giftBike.GetComponent<CarAccesories>().Price.Quantity > bike.GetComponent<CarAccesories>().Price.Quantity)
					giftBike = bike;
			}
		}

		return giftBike;
	}

	public void GiveGift(eDailyGift gift)
	{
		int coins = GetGiftCoins(gift);
		GameObject bike = GetGiftBike();

		// Day 5 gives a bike when one qualifies. Otherwise day 5 falls through to its 60000 coins.
		if(gift == eDailyGift.day5 && bike != null)
		{
			MyStore.Instance.GiveCar(bike.GetComponent<CarController>().getCarType());
		}
		else // coins
		if(coins > 0)
		{
			MyStore.Instance.GiveCoins(coins, eCurrency.coin1);
		}

	}
}
