/*
 * Maps one JSON object to a named, typed string value for Newtonsoft.Json, with any keys beyond
 * name, data_type and value kept in ExtraData.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SoldeRo
{
    internal class NamedValue : CachedItem
    {
        [JsonProperty("name")]
        public string Name { get => name; set => name = value; }
        private string name;

        [JsonProperty("data_type")]
        public string DataType { get => dataType; set => dataType = value; }
        private string dataType;

        /// <summary>
        /// The value is stored as text whatever data_type says, because this class does no
        /// conversion.
        /// </summary>
        [JsonProperty("value")]
        public string Value { get => valueText; set => valueText = value; }
        private string valueText;

        /// <summary>
        /// Json.NET puts unmatched keys here when reading and writes them back as properties, so
        /// unknown fields survive a round trip.
        /// </summary>
        [JsonExtensionData]
        public Dictionary<string, JToken> ExtraData { get => extraData; set => extraData = value; }
        private Dictionary<string, JToken> extraData;
    }
}
