/*
 * Groups COM-visible license watchdog options: a callback with its timeout, whether it runs on
 * every check, and how a lack of internet is handled.
 */
using System;
using System.Runtime.InteropServices;

namespace SoldeRo;

[Serializable]
[ClassInterface(ClassInterfaceType.None)]
[Guid("688DF54A-A576-49D0-9447-FAA8D5CBE1BF")]
[ComVisible(true)]
public class LicenseWatchdogSettings : ILicenseWatchdogSettings
{
	private uint noInternetTimeout;

	public LicenseWatchdogCallback? WatchdogCallback { get; set; }
	public uint Timeout { get; set; }
	public bool RunCallbackOnEveryCheck { get; set; }
	public bool HandleNoInternet { get; set; }

	public uint NoInternetTimeout
	{
		get => noInternetTimeout;
		set
		{
			// Values under 15 are raised to 15, so setting 5 stores 15, while 60 is kept as is.
			if (value < 15)
			{
				value = 15;
			}
			noInternetTimeout = value;
		}
	}
	public bool IncludeExpiredFeatures { get; set; }

	public LicenseWatchdogSettings()
    {
        this.Timeout = 0;
        this.RunCallbackOnEveryCheck = false;
        // Writes the field directly, skipping the setter's floor; 60 is above it anyway.
        this.noInternetTimeout = 60;
        this.HandleNoInternet = false;
    }

    public LicenseWatchdogSettings(LicenseWatchdogCallback callback, uint timeout = 0)
    {
        this.WatchdogCallback = callback;
        this.Timeout = timeout;
        this.RunCallbackOnEveryCheck = false;
        this.noInternetTimeout = 60;
        this.HandleNoInternet = false;
        this.IncludeExpiredFeatures = false;
    }
}
