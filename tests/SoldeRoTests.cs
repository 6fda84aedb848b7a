/*
 * Tests small checks in the SoldeRo licensing types, each on its own object with no shared state.
 * They cover in-memory storage, the watchdog settings' limits and callback, and argument checks
 * for OAuth credentials and hardware key options.
 */
using System;
using SoldeRo;
using Xunit;

public class SoldeRoTests
{
    [Fact]
    public void MemoryStorageKeepsALicenseUntilCleared()
    {
        ILicenseStorage storage = new LicenseMemoryStorage();
        Assert.Null(storage.LoadLicense());
        storage.SaveLicense("license-data");
        Assert.Equal("license-data", storage.LoadLicense());
        storage.Clear();
        Assert.Null(storage.LoadLicense());
    }

    [Fact]
    public void WatchdogNoInternetTimeoutDefaultsTo60AndHasAFloorOf15()
    {
        SoldeRoException reported = null;
        // A callback and a timeout of 30 are given; the no-internet timeout is left to its default
        // of 60.
        var settings = new LicenseWatchdogSettings(ex => reported = ex, 30);
        Assert.Equal(60u, settings.NoInternetTimeout);
        Assert.Equal(30u, settings.Timeout);
        // Five is below the floor, so 15 is kept; 40 is above it and is taken as given.
        settings.NoInternetTimeout = 5;
        Assert.Equal(15u, settings.NoInternetTimeout);
        settings.NoInternetTimeout = 40;
        Assert.Equal(40u, settings.NoInternetTimeout);
        // The callback stored at construction is called unchanged, with the same exception.
        settings.WatchdogCallback(new SoldeRoException("check failed"));
        Assert.Equal("check failed", reported.Message);
    }

    [Theory]
    [InlineData("", "secret", "clientId")]
    [InlineData("client", null, "clientSecret")]
    public void OAuthCredentialsRefuseAnEmptyIdOrSecret(string clientId, string clientSecret, string parameter)
    {
        // An empty string is refused just as null is, and ParamName names the offending argument.
        Assert.Equal(parameter, Assert.Throws<ArgumentNullException>(() => new OAuthCredentials(clientId, clientSecret)).ParamName);
    }

    [Theory]
    [InlineData(null, "1234", "targetSerial")]
    [InlineData("0001", "", "pin")]
    public void HardwareKeyOptionsRefuseAnEmptySerialOrPin(string serial, string pin, string parameter)
    {
        Assert.Equal(parameter, Assert.Throws<ArgumentException>(() => new HardwareKeyOptions(serial, pin)).ParamName);
    }

    [Fact]
    public void ListingHardwareKeysIsReportedAsUnsupported()
    {
        // Listing keys throws instead of returning an empty list.
        Assert.Throws<SoldeRoException>(() => HardwareKeyOptions.ListAvailableKeys());
    }
}
