using UnityEngine;

public class Fluricontroll : MonoBehaviour {
   

    public void OnApplicationFocus(bool focus)
    {
    }
   public void OnApplicationQuit()
    {
        FlurryAndroid.endTimedEvent("StartGame");
        FlurryAndroid.onEndSession();
    }


    void Awake()
    {
        #if UNITY_ANDROID
     FlurryAndroid.enableAppCircle("com.garvovo.catalog");
        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
      FlurryAndroid.logEvent("StartGame",true);

#endif
    }
	

	// Update is called once per frame
	void Update () 
    {
	}
}
