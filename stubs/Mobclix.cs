// Stand-in for Mobclix's Android plug-in, an ad service: each call logs what it was asked. The
// screen density is 1, the density that the game's comment assumes.
using UnityEngine;

public enum MobclixAndroidAd
{
    HTML5BANNER_320x50
}

public static class MobclixAndroid
{
    public static float getScreenDensity()
    {
        return 1;
    }

    public static void createBanner(MobclixAndroidAd type, float x, float y)
    {
        Debug.Log("Mobclix banner shown " + type + " at " + x + ", " + y);
    }

    public static void destroyBanner()
    {
        Debug.Log("Mobclix banner destroyed");
    }
}
