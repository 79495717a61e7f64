/*
 * Entry scene: on start it checks Android build properties for signs of an emulator. If any are
 * found, it activates the emulator alert object and stays on this scene. Otherwise it loads the
 * scene named main asynchronously. close yields one frame before starting the load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
    public GameObject _emulatorAlerts;

    void Start()
    {
        if (isEmulator())
        {
            _emulatorAlerts.SetActive(true);
        }
        else
        {
            StartCoroutine(close());
        }
    }

    void Update()
    {
    }

    public IEnumerator close()
    {
        yield return null;
        SceneManager.LoadSceneAsync("main");
    }

    private bool isEmulator()
    {
        // Reads static fields of android.os.Build through the JNI bridge and lowercases each one,
        // so every match below ignores case.
        AndroidJavaClass androidBuild = new AndroidJavaClass("android.os.Build");
        string model = androidBuild.GetStatic<string>("MODEL").ToLower();
        string fingerprint = androidBuild.GetStatic<string>("FINGERPRINT").ToLower();
        string device = androidBuild.GetStatic<string>("DEVICE").ToLower();
        string brand = androidBuild.GetStatic<string>("BRAND").ToLower();
        string hardware = androidBuild.GetStatic<string>("HARDWARE").ToLower();

        string serial = androidBuild.GetStatic<string>("SERIAL").ToLower();

        // Any single marker in model, fingerprint, serial or hardware is enough on its own.
        bool resultModel = model.Contains("google_sdk") 
            || model.Contains("emulator") 
            || model.Contains("android sdk") 
            || model.Contains("genymotion") 
            || model.Contains("bluestack") 
            || model.Contains("generic") 
            || fingerprint.StartsWith("generic")
            || fingerprint.Contains("vbox") 
            || fingerprint.Contains("leapdroid") 
            || fingerprint.Contains("bluestacks") 
            || fingerprint.StartsWith("unknown") 
            || serial.Contains("android") 
            || hardware.Contains("unknown") 
            || hardware.StartsWith("vbox");

        // Brand and device must both start with generic for this check to count.
        bool resultBrand = brand.StartsWith("generic") && device.StartsWith("generic");

        return resultModel || resultBrand;
    }
}
