/*
 * Runs social actions that earn rewards and decides, once the app resumes, whether each one earned
 * its reward. The methods that take a DataEarn store it with a start time, then leave the app
 * through a URL or an Android share intent. On resume, OnApplicationPause compares the time away
 * with the seconds ManagerApp sets for that product and reports the outcome through
 * callBackSocail. Start sets up the Facebook SDK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using UnityEngine;

public class ManagerSocial : MonoBehaviour {
    public static ManagerSocial Instance {
        get { return _instance; }
    }

    public string AndroidAppID;
    
    public string ShareAppNameFacebook;
    public string ShareTextFacebook;
    public string ShareLinkFacebook;
    
    public string ShareAppNameTwitter;
    public string ShareTextTwitter;
    public string ShareLinkTwitter;

    public DataEarn currentDataEarn;
    public bool testing;

    public String URLYoutube;
    public String URLFacebookGroup;
    public String URLFacebookPage;
    public String URLFollowOnTwitter;

    /// <summary>
    /// Start time of the pending outside action from Common.TimeCurrent; 0 means nothing is
    /// pending, which OnApplicationPause checks.
    /// </summary>
    private int _timeStamp;
    private static ManagerSocial _instance = null;
    private bool _isProcessing;
    

    /// <summary>
    /// Receives the DataEarn and whether its reward was earned; it is invoked directly, so it must
    /// be set before any earn method runs.
    /// </summary>
    public Action<DataEarn, bool> callBackSocail;

    void Awake() {
        //Singleton
        if (_instance == null) {
            _instance = this;
        }
    }

    // Use this for initialization
    void Start() {
        // Initialise the SDK only if it is not initialised yet; otherwise just signal activation.
        if (!FB.IsInitialized) {
            FB.Init(InitCallback, OnHideUnity);
        }
        else {
            FB.ActivateApp();
        }
        
        // No action is pending at start, so the first resume reports nothing.
        _timeStamp = 0;
        currentDataEarn = null;
    }

    public void RateGame(DataEarn dataEarn) {
        // Editor and testing runs report success at once, without opening the store or storing a
        // pending action.
        if (Application.isEditor || testing) {
            callBackSocail.Invoke(dataEarn, true);
            return;
        }
        
        _timeStamp = Common.TimeCurrent();
        currentDataEarn = dataEarn;
        // The market scheme opens the Android store page for AndroidAppID; the reward is judged
        // when the app resumes.
        Application.OpenURL("market://details?id=" + AndroidAppID);
    }
    
    public void SubscribeYoutube(DataEarn dataEarn) {
        _timeStamp = Common.TimeCurrent();
        currentDataEarn = dataEarn;
        Application.OpenURL(URLYoutube);
    }

    public void JoinCommunity(DataEarn dataEarn) {
        _timeStamp = Common.TimeCurrent();
        currentDataEarn = dataEarn;
        Application.OpenURL(URLFacebookGroup);
    }
    
    public void LikeFacebookPage(DataEarn dataEarn) {
        _timeStamp = Common.TimeCurrent();
        currentDataEarn = dataEarn;
        Application.OpenURL(URLFacebookPage);
    }
    
    public void FollowOnTwitter(DataEarn dataEarn) {
        _timeStamp = Common.TimeCurrent();
        currentDataEarn = dataEarn;
        Application.OpenURL(URLFollowOnTwitter);
    }

    public void ShareFacebook() {
        // Hands share text to the Android helper plugin; it restarts the timer but leaves
        // currentDataEarn as it was.
        _timeStamp = Common.TimeCurrent();
        var helper = new AndroidJavaClass ("prilaria.ge.unityhelperplagin.CommonHelper");
        helper.CallStatic("IntentShare", "#Ghost #GhostBusters #EM4 \n http://www.studio.example/games/appShare/ghostdetector");
    }
    
    public void ShareTweet(DataEarn dataEarn) {
        if (Application.isEditor || testing) {
            callBackSocail.Invoke(dataEarn, true);
            return;
        }
        currentDataEarn = dataEarn;
        _timeStamp = Common.TimeCurrent();
        var helper = new AndroidJavaClass ("prilaria.ge.unityhelperplagin.CommonHelper");
        helper.CallStatic("IntentShare", "Download #Taser App on Android: \n ► http://www.studio.example/links/goto/or \n #Prank");
    }
    
    private void ShareCallback(IShareResult result)
    {
        // A cancel or an error reports failure, and so does a result carrying a PostId; only a
        // result with neither reports success.
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {
            callBackSocail.Invoke(currentDataEarn, false);
        }
        else if (!String.IsNullOrEmpty(result.PostId))
        {
            callBackSocail.Invoke(currentDataEarn, false);
        }
        else
        {
            callBackSocail.Invoke(currentDataEarn, true);
        }
    }
    
    void OnApplicationPause(bool paused) {
        if (paused) {
            
        } else {
            // Runs only on resume, and only while an action is pending.
            if (0 < _timeStamp) {

                double getSeconds = Common.SecondsElapsed(_timeStamp);

                if (currentDataEarn != null) {
                    // Required seconds come from ManagerApp per product; with no entry, no
                    // callback fires, but the timer is still cleared.
                    DataEarnTime getDataEarnTime = ManagerApp.Instance.GetDataEarnTime(currentDataEarn.productShop);

                    if (getDataEarnTime != null) {
                        float getSettingsTime = getDataEarnTime.seconds;
                    
                        // Example: with 30 required and 45 elapsed, true is reported; with 10
                        // elapsed, false.
                        if (getSettingsTime <= getSeconds) {
                            callBackSocail.Invoke(currentDataEarn, true);
                        }
                        else {
                            callBackSocail.Invoke(currentDataEarn, false);
                        }
                    }
                }
                // Clearing here means each launched action yields at most one result across
                // resumes.
                _timeStamp = 0;
            }
        }
    }
    
    void InitCallback ()
    {
        if (FB.IsInitialized) {
            // Signal an app activation App Event
            FB.ActivateApp();
		
        } else {
        }
    }

    void OnHideUnity (bool isGameShown) {
        // Freeze game time while the Facebook overlay hides the game, and restore normal speed
        // when it shows again.
        if (!isGameShown) {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        } else {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    private IEnumerator ShareScreenshot(string subject, string text) {
        if (_isProcessing) {
            yield return null;
        }

        _isProcessing = true;
        // wait for graphics to render
        yield return new WaitForEndOfFrame();

        string destination;
        // The image is written only once; its path is cached in PlayerPrefs under ShareImageURL
        // and reused on later shares.
        if (PlayerPrefs.GetString("ShareImageURL") == string.Empty) {
            // create the texture
            Texture2D screenTexture = new Texture2D(1080, 1080, TextureFormat.RGB24, true);
            screenTexture.Apply();

            string imgPath = "share";
            byte[] fileBytes = Resources.Load<TextAsset>(imgPath).bytes;
		
            // A timestamped file name under persistentDataPath gives the first share a distinct
            // path.
            destination = Path.Combine(Application.persistentDataPath,
                System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		
            PlayerPrefs.SetString("ShareImageURL", destination);

            File.WriteAllBytes (destination, fileBytes);
        }
        else {
            destination = PlayerPrefs.GetString("ShareImageURL");
        }
        
        // The intent uses Android classes, so it is skipped in the editor.
        if (!Application.isEditor) {
            // block to open the file and share it ------------START
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
            intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            currentActivity.Call("startActivity", intentObject);
        }
    }
}
