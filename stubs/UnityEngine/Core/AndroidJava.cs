// Stand-in for the Unity engine's bridge to the Android device (AndroidJavaObject/Class).
// A call or field it does not know answers null or default, or a new AndroidJavaObject where one is asked for (Call, CallStatic, GetStatic); the notification plugin's calls are kept and logged, and so are the analytics plugins' calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>What the device holds: the notifications scheduled and the extras of the intent that opened the game.</summary>
    public static class AndroidDevice
    {
        /// <summary>Scheduled notifications by name id, each with the arguments of its last add or update.</summary>
        public static readonly Dictionary<string, object[]> Notifications = new Dictionary<string, object[]>();
        /// <summary>Extras of the launching intent; read from device.json {"extras": {...}} in the data folder when absent.</summary>
        public static Dictionary<string, string> Extras;
        public static bool NotificationsServiceActive = true;
        /// <summary>The analytics plugins' classes (the game's behaviour analytics and the IxviRo event, screen and dimension senders).</summary>
        public static readonly string[] AnalyticsClasses = { "com.bridadex.JPBXAnalytics", "com.bridadex.IxviRo" };
        /// <summary>Every call to an analytics plugin, "method(args)", in order.</summary>
        public static readonly List<string> AnalyticsCalls = new List<string>();

        /// <summary>A device as a new install finds it.</summary>
        public static void Reset()
        {
            Notifications.Clear();
            AnalyticsCalls.Clear();
            Extras = null;
            NotificationsServiceActive = true;
        }

        internal static string Extra(string key)
        {
            if (Extras == null)
            {
                Extras = new Dictionary<string, string>();
                string file = Path.Combine(Application.persistentDataPath, "device.json");
                if (File.Exists(file))
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                    {
                        JsonElement extras;
                        if (doc.RootElement.TryGetProperty("extras", out extras))
                            foreach (JsonProperty p in extras.EnumerateObject()) Extras[p.Name] = p.Value.GetString();
                    }
                }
            }
            string v;
            return key != null && Extras.TryGetValue(key, out v) ? v : null;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string _className;

        public AndroidJavaObject(string className, params object[] args) { _className = className; }

        public void Call(string methodName, params object[] args) { CallFor(methodName, args); }
        public T Call<T>(string methodName, params object[] args)
        {
            object r = CallFor(methodName, args);
            if (r is T t) return t;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(methodName);
            return default(T);
        }
        public void CallStatic(string methodName, params object[] args) { CallFor(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Call<T>(methodName, args); }
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(fieldName);
            return default(T);
        }
        public void Dispose() { }

        object CallFor(string method, object[] args)
        {
            switch (method)
            {
                case "getStringExtra":
                    return AndroidDevice.Extra(args.Length > 0 ? args[0] as string : null);
                case "GameOpenedFromNotification":
                    return AndroidDevice.Extra("openedFromNotification");
                case "isNotificationsServiceActive":
                    return AndroidDevice.NotificationsServiceActive;
                case "setNotificationsServicesActive":
                    AndroidDevice.NotificationsServiceActive = args.Length > 0 && args[0] is bool b && b;
                    return null;
                case "addNotification":
                case "updateNotification":
                    AndroidDevice.Notifications[Convert.ToString(args[0])] = args;
                    Debug.Log("Device " + _className + ": " + method + "(" + string.Join(", ", args) + ")");
                    return null;
                case "removeNotification":
                    AndroidDevice.Notifications.Remove(Convert.ToString(args[0]));
                    return null;
                case "getNotificationsList":
                    return string.Join(",", AndroidDevice.Notifications.Keys);
                case "getInstance":
                    return new AndroidJavaObject(_className);
            }
            if (Array.IndexOf(AndroidDevice.AnalyticsClasses, _className) >= 0)
            {
                string call = method + "(" + string.Join(", ", args) + ")";
                AndroidDevice.AnalyticsCalls.Add(call);
                Debug.Log("Device " + _className + ": " + call);
            }
            return null;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
