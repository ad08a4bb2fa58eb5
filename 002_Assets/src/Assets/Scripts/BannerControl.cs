/*
 * Declares banner settings as inspector fields, but when the component wakes it destroys its own
 * game object, so the banner does not stay in the scene.
 */
using UnityEngine;

public class BannerControl : MonoBehaviour
{
    public bool paidVersion = false;
    public Transform image;
    public Transform topButton;
    public Transform bottomButton;
    public bool bottomAlignment = false;

    public string removeAdsURL;

    public int intervalSecs = 90; //one and a half minutes

    public string server = "http://www.studio-ads.example/ads/";

    public string defaultURL = "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=000000000";

	
    void Awake()
    {
        // Removes the whole game object, with this component and its children, at the end of the
        // current frame.
        Destroy(gameObject);
    }
}
