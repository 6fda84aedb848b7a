/*
 * Reads the device ID and OS description from Unity's SystemInfo through reflection, with no
 * compile-time reference to UnityEngine. The first call to any getter runs GetUnityInfo and caches
 * the results in static fields; outside Unity the strings stay empty and GetOS reports Unknown.
 */
using System;
using System.Reflection;

namespace SoldeRo.Utils
{
    internal class UnityInfoHelper
    {
        private static string _deviceID = "";
        private static string _osVersion = "";
        private static bool? _isUnity = null;

        public static bool IsUnityRuntime()
        {
            if (!_isUnity.HasValue)
                GetUnityInfo();

            // Has a value here because GetUnityInfo assigns false before anything that can fail.
            return _isUnity.Value;
        }

        public static string GetDeviceID()
        {
            if (!_isUnity.HasValue)
                GetUnityInfo();

            return _deviceID;
        }

        public static string GetOSVersion()
        {
            if (!_isUnity.HasValue)
                GetUnityInfo();

            return _osVersion;
        }

        public static OsVersionProvider.OS GetOS()
        {
            var os = GetOSVersion();

            if (!string.IsNullOrEmpty(os))
            {
                // Checks run case-insensitively in the order Windows, Mac, Android, iPhone, Linux,
                // and the first match wins, so a string naming both Android and Linux maps to
                // Android.
                if (os.IndexOf("Windows", 0, StringComparison.OrdinalIgnoreCase) != -1)
                    return OsVersionProvider.OS.Windows;

                if (os.IndexOf("Mac", 0, StringComparison.OrdinalIgnoreCase) != -1)
                    return OsVersionProvider.OS.Mac;

                if (os.IndexOf("Android", 0, StringComparison.OrdinalIgnoreCase) != -1)
                    return OsVersionProvider.OS.Android;

                if (os.IndexOf("iPhone", 0, StringComparison.OrdinalIgnoreCase) != -1)
                    return OsVersionProvider.OS.iOS;

                if (os.IndexOf("Linux", 0, StringComparison.OrdinalIgnoreCase) != -1)
                    return OsVersionProvider.OS.Linux;
            }

            return OsVersionProvider.OS.Unknown; 
        }

        private static void GetUnityInfo()
        {
            _isUnity = false;

            try
            {
                // Type.GetType returns null when the UnityEngine assembly cannot be loaded,
                // leaving _isUnity false.
                var unitySystemInfoType = Type.GetType("UnityEngine.SystemInfo, UnityEngine");

                if (unitySystemInfoType != null)
                {
                    _isUnity = true;

                    var propInfo = unitySystemInfoType.GetProperty("deviceUniqueIdentifier");
                    // An exception from a property read is swallowed, and values read before it
                    // are kept.
                    if (propInfo != null)
                        _deviceID = propInfo.GetValue(null, null).ToString();

                    propInfo = unitySystemInfoType.GetProperty("operatingSystem");
                    if (propInfo != null)
                        _osVersion = propInfo.GetValue(null, null).ToString();

                }
            }
            catch
            {
            }
        }
    }
}
