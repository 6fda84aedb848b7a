/*
 * Holds one product record that Newtonsoft.Json maps from snake_case keys, with metadata, custom
 * fields and latest version kept as raw JSON tokens and the company as a nested CachedCompany.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

internal class CachedProduct : CachedItem
{
    [JsonProperty("product_name")]
    public string ProductName { get; set; }

    [JsonProperty("short_code")]
    public string ShortCode { get; set; }

    [JsonProperty("authorization_method")]
    public string AuthorizationMethod { get; set; }

    [JsonProperty("allow_trial")]
    public bool AllowTrial { get; set; }

    [JsonProperty("trial_days")]
    public uint TrialDays { get; set; }

    [JsonProperty("metadata")]
    public JToken Metadata { get; set; }

    [JsonProperty("company")]
    public CachedCompany Company { get; set; }

    [JsonProperty("custom_fields")]
    public JToken CustomFields { get; set; }

    [JsonProperty("latest_version")]
    public JToken LatestVersion { get; set; }

    /// <summary>
    /// Any incoming JSON keys not mapped above are collected here, so they survive a round trip and
    /// are written back out on serialization.
    /// </summary>
    [JsonExtensionData]
    public Dictionary<string, JToken> ExtensionData { get; set; }
}
