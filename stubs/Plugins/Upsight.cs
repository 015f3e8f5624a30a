// Stand-in for the Upsight ad and content service: each call is logged; nothing is shown or sent.
using UnityEngine;

public static class Upsight
{
    public static void init(string androidAppToken, string androidAppSecret, string gcmProjectNumber)
    {
        Debug.Log("Upsight init " + androidAppToken);
    }

    public static void registerForPushNotifications()
    {
        Debug.Log("Upsight registerForPushNotifications");
    }

    public static void requestAppOpen()
    {
        Debug.Log("Upsight requestAppOpen");
    }

    public static void sendContentRequest(string placementID, bool showsOverlayImmediately, bool shouldAnimate, object customDimensions)
    {
        Debug.Log("Upsight sendContentRequest " + placementID);
    }
}
