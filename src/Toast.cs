/*
 * Shows native Android toast messages from Unity code. Awake keeps one instance across scene loads
 * and removes only this component from any later duplicate. Show fetches the current activity and
 * posts showToast to its UI thread, which builds a short toast anchored at the bottom of the
 * screen.
 */
using UnityEngine;

public class Toast : MonoBehaviour
{
    private AndroidJavaObject currentActivity;

    public enum GravityPosition
    {
        TOP,
        CENTER,
        BOTTOM
    }

    private static Toast _instance = null;
    public static Toast Instance { get { return _instance; } }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(_instance);
        }
        else
        {
            Destroy(this);
        }
    }

    public void Show(string toastString)
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // currentActivity is fetched again on every call, and showToast reads the field when it
        // runs, so it uses the activity from the most recent Show.
        currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // Android toasts must be created on the activity's UI thread, not Unity's thread. Each
        // runnable carries its own message, as it runs later.
        currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => showToast(toastString)));
    }

    private void showToast(string toastMessage)
    {
        AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaClass Gravity = new AndroidJavaClass("android.view.Gravity");
        AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", toastMessage);

        AndroidJavaObject toast = Toast.CallStatic<AndroidJavaObject>("makeText", context, javaString, Toast.GetStatic<int>("LENGTH_SHORT"));
        // Raises the toast above the bottom edge by a ninth of the screen height, using integer
        // division: 213 pixels on a screen 1920 pixels high.
        toast.Call("setGravity",
                    new object[3]
                    {
                        Gravity.GetStatic<int>("BOTTOM"),
                        0,
                        Screen.height / 9
                    }
        );

        toast.Call("show");
    }
}
