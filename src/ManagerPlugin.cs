/*
 * Bridges to Android Java helper classes through AndroidJavaClass. On Awake the first instance
 * becomes the shared one and passes its GameObject name to each enabled helper. The static calls
 * for web views, image downloads, alerts and vibration build the class name from that instance's
 * prefix, so Awake must run first. The flashlight opens camera 0 with Android's Camera API and
 * keeps it in fields until it is released. Proximity results arrive as a string in
 * CallBackProximity.
 */
using UnityEngine;

public class ManagerPlugin : MonoBehaviour
{
	public string prefix = "prilaria.ge.unityhelperplagin";
	public bool enableCommon;
	public bool enableCamera;
	public bool enableProximitySensor;

	private static ManagerPlugin _instance = null;
	public static ManagerPlugin Instance
	{
		get { return _instance; }
	}

	public System.Action<bool> callBackProximitySensor;

	void Awake()
	{
		// A second instance neither replaces the first nor sends InitHelper again.
		if(_instance == null)
		{	
			_instance = this;

			InitContent();
		}
	}

	public void InitContent()
	{
		if(enableCommon)
		{
			AndroidJavaClass helper = new AndroidJavaClass(_instance.prefix + ".CommonHelper");
			helper.CallStatic("InitHelper", name);
		}
		if(enableCamera)
		{
			AndroidJavaClass helper = new AndroidJavaClass(_instance.prefix + ".CameraHelper");
			helper.CallStatic("InitHelper", name);
		}
		if(enableProximitySensor)
		{
			AndroidJavaClass helper = new AndroidJavaClass(_instance.prefix + ".ProximitySensorHelper");
			helper.CallStatic("InitHelper", name);
		}
	}

	public static void CreateWebView(string title, string url)
	{
		AndroidJavaClass helper = new AndroidJavaClass(_instance.prefix + ".CommonHelper");
		helper.CallStatic("CreateWebView", title, url);
	}

	public static void CreateImageForDownload(string title, string url)
	{
		AndroidJavaClass helper = new AndroidJavaClass(_instance.prefix + ".CommonHelper");
		helper.CallStatic("CreateImageForDownload", title, url);
	}

    /// <summary>
    /// Kept open between calls. The torch stays lit only while this camera object exists, and the
    /// field is set back to null on release.
    /// </summary>
    private AndroidJavaObject _camera;
    private AndroidJavaObject _cameraParameters;

    private void ToggleAndroidFlashlight()
    {
        if(_camera == null)
        {
    	    AndroidJavaClass cameraClass = new AndroidJavaClass("android.hardware.Camera");
            // open(0) opens the first camera. When it returns null nothing is stored, and the next
            // call tries again.
            _camera = cameraClass.CallStatic<AndroidJavaObject>("open", 0);
            if(_camera != null)
            {
                _cameraParameters = _camera.Call<AndroidJavaObject>("getParameters");
        		_cameraParameters.Call("setFlashMode", "torch");

                _camera.Call("setParameters", _cameraParameters);
            }
        }
        else
        {
            _cameraParameters = _camera.Call<AndroidJavaObject>("getParameters");
            // Flips between torch and off, so any mode other than torch becomes torch.
            string flashMode = _cameraParameters.Call<string>("getFlashMode");
            if(flashMode != "torch")
            {
                _cameraParameters.Call("setFlashMode", "torch");
            }
            else
            {
                _cameraParameters.Call("setFlashMode", "off");
            }
		    _camera.Call("setParameters", _cameraParameters);
        }
    }

    private void ReleaseAndroidJavaObjects()
    {
        if(_camera != null)
        {
            // Releasing the camera ends the torch, and clearing the field lets the next
            // FlashLightOn(true) reopen it.
            _camera.Call("release");
            _camera = null;
        }
    }

    public static void FlashLightOn(bool on)
    {
        if(on)
        {
            // The toggle only runs while the camera is closed, so an open light stays on.
            if(_instance._camera == null)
            {
                _instance.ToggleAndroidFlashlight();
            }
        }
        else
        {
            // Releasing when no camera is open does nothing.
            _instance.ReleaseAndroidJavaObjects();
        }
    }

    public static void Vibrate()
    {
		AndroidJavaClass helper = new AndroidJavaClass(_instance.prefix + ".CameraHelper");
		helper.CallStatic("Vibrate");
    }

    public static void Alert(string message)
    {
		AndroidJavaClass helper = new AndroidJavaClass(_instance.prefix + ".CommonHelper");
		helper.CallStatic("Alert", message);
    }

    //Interface
    public void CallBackTrace(string value)
    {

    }

    public void CallBackProximity(string value)
    {
        // Only the exact string true reports true. Any other value, including True or an empty
        // string, reports false, and with no listener nothing happens.
        if(value == "true")
        {
            if(callBackProximitySensor != null)
            {
                callBackProximitySensor(true);
            }
        }
        else
        {
            if(callBackProximitySensor != null)
            {
                callBackProximitySensor(false);
            }
        }
    }
}
