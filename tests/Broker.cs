using System;
using System.IO;
using System.Configuration;
using System.Net.Http;
using DotNet.TD.Api;
using TDBroker;

/// <summary>
/// The stand-in broker server, started once on a port of this machine; DotNet.TD.Api's address
/// setting is pointed at it.
/// </summary>
internal static class Broker
{
    public static readonly BrokerServer Server = Start();

    private static BrokerServer Start()
    {
        var server = new BrokerServer(38471, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "broker-data.json"));
        server.Start();
        var settings = (ApplicationSettingsBase)typeof(TDWeb).Assembly.GetType("DotNet.TD.Api.Properties.Settings").GetProperty("Default").GetValue(null);
        settings["ApiBaseUrl"] = server.BaseAddress;
        return server;
    }

    /// <summary>Registers with the stand-in as the registration dialog does; the saved tokens are live.</summary>
    public static TDWeb Connect()
    {
        var web = new TDWeb(new HttpClient());
        Server.Orders.Clear();
        web.GetAppRegistrationTokens("test-code").Wait();
        return web;
    }
}
