using System;
using System.Collections;
using System.Collections.Generic;
using Firebase;
using Firebase.DynamicLinks;
using Firebase.Messaging;
#region
using UnityEngine;
using System.Text;
using VELMENIX.Util;

#endregion

public class MessagingManager : MonoBehaviour
{
    private static MessagingManager _instance;

    public Dictionary<string, string> dataReceived=new Dictionary<string, string>();


    public static MessagingManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // The scene is searched only while no instance is cached; the result is null if
                // none exists.
                _instance = FindObjectOfType<MessagingManager>();
            }

            return _instance;
        }
    }

    public DependencyStatus dependencyStatus;

    // Start is called before the first frame update
    public void Start()
    {
        InitializeFirebase();
    }

    private void InitializeFirebase()
    {
        // Pairs with the unsubscribe in OnDestroy, so a destroyed manager no longer receives
        // tokens.
        FirebaseMessaging.TokenReceived += OnTokenReceived;
    }

    public string GetOpenedFromNotification(string key)
    {
        // Uses Unity's Android Java bridge, so this works only in an Android player.
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject intent = currentActivity.Call<AndroidJavaObject>("getIntent");

       // Android returns null when the intent has no extra under this key.
       string extra = intent.Call<string>("getStringExtra", key);
       // Disposing releases the Java references held by these wrapper objects.
       intent.Dispose();
       currentActivity.Dispose();
       UnityPlayer.Dispose();
       return extra;
    }

    public virtual void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
    }

    public virtual void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        // Each refreshed token overwrites the stored one.
        PlayerPrefs.SetString("FirebaseToken", token.Token);
    }

    /// <summary>
    /// Pushes the notification to the receiver's device through Firebase messaging. The server
    /// counts the challenge notifications itself (the lobby badge), so nothing is counted here.
    /// </summary>
    public void SendNotification(IDictionary<string, string> MessageData, string recieverToken, string title, string description, string tag = "", bool highPriority = true)
    {
        FirebaseMessaging.Send(new FirebaseMessage
        {
            To = recieverToken,
            Priority = highPriority ? "high" : "normal",
            Data = MessageData,
            Notification = new FirebaseNotification { Title = title, Body = description, Tag = tag }
        });
    }


    public IEnumerator FirebaseNotification(IDictionary<string, string> MessageData, string token, string title, string description, string tag, bool highPriority = true)
    {
        string url = "https://fcm.googleapis.com/fcm/send";
        JSONNode notification = new JSONObject();
        notification["body"] = description;
        notification["title"] = title;
        if (highPriority)
        {
            // A notification sound is requested only for high-priority messages.
            notification["sound"] = "snd_notificacion";
        }

        if (tag != string.Empty)
        {
            notification["tag"] = tag;
        }

        JSONNode message = new JSONObject();
        message["to"] = token;
        message["notification"] = notification;
        if (highPriority)
        {
            message["priority"] = "high";
        }
        else
        {
            message["priority"] = "normal";
        }
        // The data block is left out entirely when MessageData is null or empty.
        if (MessageData != null && MessageData.Keys.Count > 0)
        {
            JSONNode _messageData = new JSONObject();
            foreach (KeyValuePair<string, string> kvp in MessageData)
            {
                _messageData[kvp.Key] = kvp.Value;
            }
            message["data"] = _messageData;
        }

        // The body is the UTF-8 JSON text; passing post data makes WWW send a POST.
        WWW request = new WWW(url, Encoding.UTF8.GetBytes(message.ToString()), new Dictionary<string, string>()
        {
            {
                "Content-Type", "application/json"
            },
            {
               "Authorization","key="
                +"YOUR_FCM_SERVER_KEY"
            }
        });

        // Yielding waits for the request to finish; the response is not read.
        yield return request;
        request.Dispose();
    }

    public string GetFirebaseMessagingToken()
    {
        // Returns an empty string until a token has been received.
        return PlayerPrefs.GetString("FirebaseToken", string.Empty);
    }

    public void OnDestroy()
    {
        FirebaseMessaging.TokenReceived -= OnTokenReceived;
    }

    void OnDependenciesChecked(System.Threading.Tasks.Task<DependencyStatus> task)
    {
        // task.Result holds the outcome of the dependency check.
        dependencyStatus = task.Result;

        if (dependencyStatus == DependencyStatus.Available)
        {
            // Subscribes to token updates only when all Firebase dependencies are available.
            InitializeFirebase();
        }
        else
        {
            Debug.LogError(
                "Firebase Messaging : Could not resolve all Firebase dependencies: " + dependencyStatus);
        }
    }
}
