// Stand-in for the Adunion4Unity ads/pay SDK: no ad is shown; interstitials close at once, rewarded videos report through AdVedioCallBack.
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityIAP;

public class Adunion4Unity
{
	private const string SettingsFile = "ads.json";

	private static Adunion4Unity _instance;

	/// <summary>The ad spot keys, by index.</summary>
	public static string[] KeySpot = { "0", "1", "2", "3", "4" };

	public static Adunion4Unity Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new Adunion4Unity();
			}
			return _instance;
		}
	}

	public void ShowFullScreenAd(string spot)
	{
		Debug.Log("Ads: interstitial " + spot + " shown and closed");
	}

	/// <summary>
	/// The result goes to the callback set with AdVedioCallBack.SetCallback, on the next frame:
	/// watched, unless ads.json in the data folder says {"noFill": true}.
	/// </summary>
	public void ShowVideoAd(string spot)
	{
		bool watched = !NoFill();
		Debug.Log("Ads: rewarded video " + spot + (watched ? " watched" : " not filled"));
		AdVedioCallBack.Instance.QueueResult(watched);
	}

	public void ShowBanner(int position)
	{
		Debug.Log("Ads: banner at " + position);
	}

	public void CloseBanner()
	{
		Debug.Log("Ads: banner closed");
	}

	/// <summary>The price label of the pack with this store id, from the billing catalogue.</summary>
	public string getPrice(int id)
	{
		return UnityIAPPurchaser.PriceLabel(id);
	}

	public void logInformation(string info)
	{
		Debug.Log("Ads: " + info);
	}

	private static bool NoFill()
	{
		string folder = Application.persistentDataPath;
		if (string.IsNullOrEmpty(folder))
		{
			return false;
		}
		string file = Path.Combine(folder, SettingsFile);
		if (!File.Exists(file))
		{
			return false;
		}
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
		{
			JsonElement noFill;
			return doc.RootElement.ValueKind == JsonValueKind.Object
				&& doc.RootElement.TryGetProperty("noFill", out noFill)
				&& noFill.ValueKind == JsonValueKind.True;
		}
	}
}
