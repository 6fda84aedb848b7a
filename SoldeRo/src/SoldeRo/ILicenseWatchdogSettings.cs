namespace SoldeRo
{
    /// <summary>
    /// Called by the license watchdog with the error of a failed check.
    /// </summary>
    public delegate void LicenseWatchdogCallback(SoldeRoException ex);

    public interface ILicenseWatchdogSettings
    {
        LicenseWatchdogCallback WatchdogCallback { get; set; }

        uint Timeout { get; set; }

        bool RunCallbackOnEveryCheck { get; set; }

        bool HandleNoInternet { get; set; }

        uint NoInternetTimeout { get; set; }

        bool IncludeExpiredFeatures { get; set; }
    }
}
