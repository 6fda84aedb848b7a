using System.Runtime.InteropServices;

namespace SoldeRo.Utils
{
    internal class OsVersionProvider
    {
        internal enum OS
        {
            /// <summary>
            /// Invalid is the default value, so it marks "not yet detected". Detection never
            /// returns it, and it must stay first.
            /// </summary>
            Invalid,
            Unknown,
            Windows,
            Linux,
            Mac,
            Android,
            iOS
        };

        /// <summary>
        /// No synchronization: concurrent first calls may each run detection.
        /// </summary>
        static OS CurrentOS;  ///< Caches the detected OS to speed up repeated calls.

        /// \brief Checks if the current OS is Windows
        /// \return TRUE if OS is Windows
        public static bool IsWindows() { return GetOsVersion() == OS.Windows; }

        /// \brief Checks if the current OS is Linux
        /// \return TRUE if OS is Linux
        public static bool IsLinux() { return GetOsVersion() == OS.Linux; }

        /// \brief Checks if the current OS is OSX
        /// \return TRUE if OS is OSX
        public static bool IsMac() { return GetOsVersion() == OS.Mac; }

        /// \brief Checks if the current OS is Android
        /// \return TRUE if OS is Android
        public static bool IsAndroid() { return GetOsVersion() == OS.Android; }
        
        /// \brief Checks if the current OS is iOS
        /// \return TRUE if OS is iOS
        public static bool IsiOS() { return GetOsVersion() == OS.iOS; }

        /// \brief Checks if the current OS is a desktop OS
        /// \return TRUE if OS is a desktop
        public static bool IsDesktopOS()
        {
            return IsWindows() || IsLinux() || IsMac();
        }

        public static bool IsMobileOS()
        {
            return IsAndroid() || IsiOS();
        }

        public static bool IsUnixLikeOS()
        {
            return IsLinux() || IsMac();
        }

        /// \brief Queries the OS details, caches and gets the cached value on repeated calls.
        /// 
        /// \return The \ref OS that was detected.
        public static OS GetOsVersion()
        {
            // Unknown is cached too, so a failed detection is not retried.
            if (CurrentOS == OS.Invalid)
                CurrentOS = GetOsVersionPrivate();

            return CurrentOS;
        }

        static OS GetOsVersionPrivate()
        {
            // Unity's report comes first. Android and iOS can only be detected this way, since the
            // fallback checks only three platforms.
            var os = UnityInfoHelper.GetOS();
            if (os != OS.Unknown)
                return os;

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                return OS.Windows;

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                return OS.Linux;

            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                return OS.Mac;

            return OS.Unknown;
        }
    }
}
