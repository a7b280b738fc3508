/*
 * Sends analytics through BxWrapper and keeps small login and experiment state in PlayerPrefs.
 * Each send is gated by a remote integer property named after the event type, read with a default
 * of 1, so sends happen unless that property holds another number. CheckSegmentID and
 * SaveCustomDimension also compare against a value saved in PlayerPrefs and act only when it has
 * changed. The debug field controls the log lines and is refreshed from Main on every
 * AnalyticsEvent call.
 */
using UnityEngine;


public class GPSConfiguration
{
    /// <summary>
    /// Starts false; CheckSegmentID and SaveCustomDimension use whatever value the last
    /// AnalyticsEvent call set.
    /// </summary>
    bool debug = false;

	public GPSConfiguration ()
	{		
	}

	public void CheckSegmentID()
	{
		string segmentID = BxWrapper.Instance.GetStringProperty("experiment_id", "default");
		string lastSegmentID = PlayerPrefs.GetString("last_experiment_id", "not_set");

		// Acts once per change of id. On the first run the comparison is against "not_set", so any
		// id, "default" included, counts as new and is saved; only the event is skipped for
		// "default".
		if (segmentID != lastSegmentID)
		{
			if (segmentID != "default")
			{
                if (debug)
                {
                    Debug.Log("SendEvent Segment ID " + segmentID);
                }

                BxWrapper.Instance.SendEvent("Segment ID", "Identified",
			                         segmentID, 0);
			}
			else if (debug)
			{
				Debug.Log("NO SendEvent Segment ID " + segmentID);
			}

            // Also runs for "default", so the stored dimension follows every change of id.
            SaveCustomDimension(eAnalyticsEvent.event_selection, eCustomDimension.experiment_id, segmentID);

			PlayerPrefs.SetString ("last_experiment_id", segmentID);
		}
	}

    public void AnalyticsEvent(eAnalyticsEvent type, string aScreen, string aCategory, string aAction, string aLabel, int aValue=0) 
    {
		if (Main.Instance != null)
		{
			debug = Main.Instance.DebugTools;
		}

		if (BxWrapper.Instance != null)
		{
            // type.ToString() is the enum member's name, so the remote switch and the event type
            // share that name.
            if (BxWrapper.Instance.GetIntProperty(type.ToString(), 1) == 1)
			{
                if (type == eAnalyticsEvent.screen)
                {
                    BxWrapper.Instance.SendScreen(aScreen);
                    if (debug)
                    {
                        Debug.Log("Analytics Screen Sent " + aScreen);
                    }
                }
                else
                {
                    BxWrapper.Instance.SendEvent(aCategory, aAction, aLabel, aValue);
                    if (debug)
                    {
                        Debug.Log("Analytics Event Sent " + type + " " + aCategory + " " + aAction + " " + aLabel + " " + aValue);
                    }
                }
            }
            else
			{
                if (type == eAnalyticsEvent.screen)
                {
                    if (debug)
                    {
                        Debug.Log("Analytics Screen No Sent " + aScreen);
                    }
                }
                else
                {
                    if (debug)
                    {
                        Debug.Log("Analytics Event Not Sent " + type + " " + aScreen + " " + aCategory + " " + aAction + " " + aLabel);
                    }
                }
            }
        }
	}

    public void SaveCustomDimension(eAnalyticsEvent type, eCustomDimension dimensionKey, string dimensionValue)
    {
		if (BxWrapper.Instance.GetIntProperty(type.ToString(), 1) == 1)
        {
            string s = PlayerPrefs.GetString(string.Format("Analytics_CD_Dim_{0}", dimensionKey.ToString()), "AZBzabusaBUDBUFsafi");
            // The dimension is saved and sent only when it differs from the stored value, so
            // repeating the same value makes no call.
            if (s != dimensionValue)
            {
                // The new value is stored before the send, so if the send fails the same value is
                // not retried on a later call.
                PlayerPrefs.SetString(string.Format("Analytics_CD_Dim_{0}", dimensionKey.ToString()), dimensionValue);
                BxWrapper.Instance.SendCustomDimension((int)dimensionKey, dimensionValue);
                if (debug)
                {
                    Debug.Log("Analytics Customdimension Send " + type.ToString() + " " + dimensionKey.ToString() + " " + dimensionValue);
                }
            }
            else
            {
                if (debug)
                {
                    Debug.Log("Analytics Customdimension Not changed " + type.ToString() + " " + dimensionKey.ToString() + " " + dimensionValue);
                }
            }
        }
        else
        {
            if (debug)
            {
                Debug.Log("Analytics Customdimension Not Send " + type.ToString() + " " + dimensionKey.ToString() + " " + dimensionValue);
            }
        }
    }

	public bool getGPSLoginCanceled(){
		// Stored as 1 or 0; only 1 reads true.
		return (PlayerPrefs.GetInt("GPSLoginCanceled", 0) == 1 ? true : false);
	}

	public void setGPSLoginCanceled(bool pValue){
		PlayerPrefs.SetInt("GPSLoginCanceled", pValue?1:0);
	}
}
