using UnityEngine;
using System.Collections;
using System.IO;

public class BxNativeShare : MonoBehaviour {

	private static BxNativeShare s_instance;
	private string shareClass;
	private AndroidJavaObject share;
		
	string openedNotificationId;

	public string defaultPermissionExplanation;

	public static BxNativeShare GetInstance()
	{
		return s_instance;
	}

	void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this;
			Initialize();
		}
		else {
			Destroy(gameObject);
		}
	}
	
	void Initialize()
	{

		#if UNITY_EDITOR
		#elif UNITY_IOS
		#elif UNITY_ANDROID
		shareClass = "android/BxNativeShare";

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		share = new AndroidJavaObject(shareClass, currentActivity, 
		                                      gameObject.name  );

		#endif
	}

	

	void Start () {
	}

	public void ShareText(string subject, string text){
		Share (subject, text);
	}

	public void ShareImage(string subject, string name){
		ShareScreenshot (subject, name);
	}

	public void Share(string subject, string message){
		#if UNITY_EDITOR
		#elif UNITY_IOS
		#elif UNITY_ANDROID
		share.CallStatic("ShareMessage", message,subject);
		#endif
	}

	public void ShareScreenshot(string title, string ScreenShotName)
	{
		string screenShotPath = Application.persistentDataPath + "/"+ ScreenShotName;

		if (File.Exists (screenShotPath)) {
			File.Delete(screenShotPath);
		}

		Application.CaptureScreenshot (ScreenShotName);

		StartCoroutine (delayedShare (screenShotPath, title));
	}

	IEnumerator delayedShare(string screenShotPath, string text) {
		while (!File.Exists (screenShotPath)) {
			yield return new WaitForSeconds(0.05f);
		}

		NativeShare.Share(text, screenShotPath, "", "", "image/png", true, "");
	}

}
