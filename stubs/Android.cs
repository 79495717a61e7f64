// Stand-in for the phone behind Unity's JNI bridge (AndroidJavaClass, AndroidJavaObject): the
// activity, android.widget.Toast, android.view.Gravity, android.os.Build and java.lang.String.
// The Build fields are a phone's; ANDROID_BUILD_<FIELD> (e.g. ANDROID_BUILD_MODEL) overrides each.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        static readonly Dictionary<string, string> phone = new Dictionary<string, string>
        {
            { "MODEL", "Pixel 7" },
            { "FINGERPRINT", "google/panther/panther:14/UQ1A.240105.004/11206848:user/release-keys" },
            { "DEVICE", "panther" },
            { "BRAND", "google" },
            { "HARDWARE", "panther" },
            { "SERIAL", "28011FDH2000PX" }
        };

        readonly string className;
        readonly object[] args;
        int gravity, yOffset;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public T GetStatic<T>(string fieldName)
        {
            object value;
            switch (className + "." + fieldName)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity": value = new AndroidJavaObject("android.app.Activity"); break;
                case "android.widget.Toast.LENGTH_SHORT": value = 0; break;
                case "android.view.Gravity.BOTTOM": value = 80; break;
                default: value = Environment.GetEnvironmentVariable("ANDROID_BUILD_" + fieldName) ?? phone[fieldName]; break;
            }
            return (T)value;
        }

        /// <summary>
        /// The method name is ignored: any static call yields a Toast holding the text argument.
        /// The real bridge invokes the named Java method.
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            // android.widget.Toast.makeText(context, text, duration)
            return (T)(object)new AndroidJavaObject("android.widget.Toast", ((AndroidJavaObject)args[1]).args[0]);
        }

        /// <summary>
        /// Likewise, any call with a result gives a new Context, whatever method is named.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            // Activity.getApplicationContext()
            return (T)(object)new AndroidJavaObject("android.content.Context");
        }

        public void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "runOnUiThread":
                    ((AndroidJavaRunnable)args[0])();
                    break;
                case "setGravity":
                    gravity = (int)args[0];
                    yOffset = (int)args[2];
                    break;
                case "show":
                    Console.WriteLine("[toast] " + this.args[0] + (gravity == 80 ? " (bottom, " + yOffset + " px up)" : ""));
                    break;
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
