/*
 * Cached company record that keeps its numeric id and passes any other JSON members through
 * unchanged.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

internal class CachedCompany : CachedItem
{
    [JsonProperty("id")]
    public long CompanyId { get; set; }

    [JsonExtensionData]
    public Dictionary<string, JToken> ExtensionData { get; set; }
}
