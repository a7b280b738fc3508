using UnityEngine;



public class NotificationsAdapter : MonoBehaviour {

	private static NotificationsAdapter s_instance;
	private string notificationsClassWrapperJNI;
	private AndroidJavaObject notifications;
		
	[SerializeField]
	private bool _debug;

	private string openedNotificationId;


	public static NotificationsAdapter GetInstance()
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
		#if UNITY_EDITOR || UNITY_IOS
		#else
		notificationsClassWrapperJNI = "android/BxNotifications";
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		notifications = new AndroidJavaObject(notificationsClassWrapperJNI, currentActivity, 
		                                      gameObject.name);
		setNotificationsServicesActive(false);
		#endif
	}
	
	public void UpdateOpenedNotification()
	{
		#if UNITY_EDITOR || UNITY_IOS
		#else
		openedNotificationId = notifications.Call<string>("GameOpenedFromNotification");
		#endif
	}


	void Start () {
	}


	public string GameOpenedFromNotification(){
		return openedNotificationId;

	}



	public void activate()
	{
		setNotificationsServicesActive(true);
	}
	
	public void addnotificationnow()
	{
		addNotification("test", "Test", "this is a test notification", "testing notif", true, 10000, 2,0, 0,"ic_stat_notify_msg", "zombie5", null, 0x445566);
	}
	
	
	
	public bool isNotificationsServiceActive()
	{
		#if UNITY_EDITOR || UNITY_IOS
		return false;
		#else
		bool result = notifications.Call<bool>("isNotificationsServiceActive");
		return result;
		#endif
	}
	
	public void setNotificationsServicesActive(bool active)
	{
		#if UNITY_EDITOR || UNITY_IOS
		#else
		notifications.Call("setNotificationsServicesActive", active);
		#endif
	}
	
	public string getNotificationsList()
	{
		#if UNITY_EDITOR || UNITY_IOS
		return null;
		#else
		return notifications.Call<string>("getNotificationsList");
		#endif
	}

	
	/* Creacion de una notificacion, recibe como input :
	* *  - Un identificador unico para el servicio.
	* *  - Titulo
	* *  - Texto
	* *  - Texto alternativo
	* *  - Boleano indicando si es a una hora exacta o es para dentro de X milisegundos
	* *  - Si es a una hora exacta, indica la hora absoluta, y si no es a un tiempo relativo
	* *     en milisegundos
	* *  - Prioridad : 1 - BAJA, 2 - ALTA
	* *  - Numero de repeticiones: -1 indica que es una repeticion infinita
	* *  - Tiempo entre repeticiones en milisegundos
	* *  - String con nombre de icono. El icono debe estar en la carpeta drawable.
	* *  - String con nombre de sonido. El sonido debe estar en la carpeta raw
	* *  - Lista de enteros para definir el patron de vibracion
	*/
	public void addNotification(string nameID, string title, string message, string tickerText,
	                            bool exactTime, long timeToShow, int priority, int repeats, long repeatTime,
	                            string iconName, string soundName, long[] vibrationPattern, int color)
	{
		#if UNITY_EDITOR || UNITY_IOS
		#else
		notifications.Call("addNotification", nameID, title, message, tickerText, exactTime, timeToShow,  priority,
		                   repeats, repeatTime, iconName, soundName, vibrationPattern, color);
		#endif
	}
	
	public void addNotificationDependency(string notificationNameID, string dependsOnId,
	                                      int minWaitTimeBetween)
	{
		#if UNITY_EDITOR || UNITY_IOS
		#else
		notifications.Call("addNotificationDependency", notificationNameID, dependsOnId, minWaitTimeBetween);
		#endif
	}
	
	public void updateNotification(string nameID, string title, string message, string tickerText,
	                               bool exactTime, long timeToShow, int priority, int repeats,
	                               long repeatTime, string iconName, string soundName,
	                               long[] vibrationPattern, int color)
	{
		#if UNITY_EDITOR || UNITY_IOS
		#else
		notifications.Call("updateNotification", nameID, title, message, tickerText,
		                   exactTime, timeToShow,  priority, repeats, repeatTime, iconName, soundName,
		                   vibrationPattern, color);
		#endif
	}
	
	public void removeNotification(string nameID)
	{
		#if UNITY_EDITOR || UNITY_IOS
		#else
		notifications.Call("removeNotification", nameID);
		#endif
	}
	
	public string getNotificationNameArgument()
	{
		#if UNITY_EDITOR || UNITY_IOS
		return null;
		#else
		return notifications.Call<string>("getNotificationNameArgument");
		#endif
	}
	
	public void removeNotificationDependency(string nameID, string dependendsOn)
	{
		#if UNITY_EDITOR || UNITY_IOS
		#else
		notifications.Call("removeNotificationDependency", nameID, dependendsOn);
		#endif
	}
	
	
	public void showNotificationsDebugInfo()
	{
		#if UNITY_EDITOR || UNITY_IOS
		#else
		notifications.Call("showNotificationsDebugInfo");
		#endif
	}
	
	public void showDependenciesDebugInfo()
	{
		#if UNITY_EDITOR || UNITY_IOS
		#else
		notifications.Call("showDependenciesDebugInfo");
		#endif
	}





	void OnApplicationFocus(bool focus)
	{
		UpdateOpenedNotification ();
	}
	
	void OnApplicationPause(bool pause)
	{
		UpdateOpenedNotification ();
	}
}
