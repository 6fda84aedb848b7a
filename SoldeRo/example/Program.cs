// An example caller of the SoldeRo library's public classes.
using System;
using SoldeRo;
using SoldeRo.Utils;

static class Program
{
    static void Main()
    {
        var storage = new LicenseMemoryStorage();
        storage.SaveLicense("example-license-data");
        Console.WriteLine("Stored and read back: " + storage.LoadLicense());
        storage.Clear();
        // The ?? prints (nothing) whenever LoadLicense returns null; a non-null result, even an
        // empty one, is printed as it is.
        Console.WriteLine("After Clear: " + (storage.LoadLicense() ?? "(nothing)"));

        Console.WriteLine("OS version: " + OSVersionProvider.GetOsVersion());

        // The initializer assigns NoInternetTimeout after the constructor has run, so whatever
        // that setter does to 5 shows in the next line's output.
        var watchdog = new LicenseWatchdogSettings(ex => Console.WriteLine("Watchdog: " + ex.Message), 30) { NoInternetTimeout = 5 };
        Console.WriteLine("Watchdog: timeout " + watchdog.Timeout + ", no-internet timeout " + watchdog.NoInternetTimeout + " (raised to its floor)");

        var credentials = new OAuthCredentials("example-client", "example-secret");
        Console.WriteLine("OAuth client: " + credentials.ClientId);

        var key = new HardwareKeyOptions("0001", "1234");
        Console.WriteLine("Hardware key serial: " + key.TargetSerial);
        // Only SoldeRoException is caught and printed; any other exception from ListAvailableKeys
        // ends Main unhandled.
        try
        {
            HardwareKeyOptions.ListAvailableKeys();
        }
        catch (SoldeRoException ex)
        {
            Console.WriteLine("ListAvailableKeys: " + ex.GetType().Name + ": " + ex.Message);
        }
    }
}
