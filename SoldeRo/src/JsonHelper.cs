/*
 * Wraps Json.NET for the rest of the program. SerializeJson and DeserializeJson share one settings
 * object: its contract resolver honours DataMember names and EmitDefaultValue, and its converter
 * reads dates through DateUtils. Both can also carry the JSON text as Base64 of its UTF-8 bytes.
 * RemoveJsonProperties and GetJsonToken instead work on a parsed JObject with date parsing turned
 * off, so date-looking strings keep their original text.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using SoldeRo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

/// <summary>
/// All public methods except GetJsonToken rethrow failures as SoldeRoException; GetJsonToken lets
/// Json.NET exceptions through unchanged.
/// </summary>
internal static class JsonHelper
{
    public static string SerializeJson<T>(T target, bool isBase64 = false)
    {
        string output;

        try
        {
            var json = JsonConvert.SerializeObject(target, _settings);

            // Base64 covers the UTF-8 bytes of the JSON, so DeserializeJson with isBase64 true
            // reverses it.
            if (isBase64)
            {
                var bytes = System.Text.Encoding.UTF8.GetBytes(json);

                output = Convert.ToBase64String(bytes);
            }
            else
            {
                output = json;
            }
        }
        catch (Exception ex)
        {
            string errorMessage = string.Format(Strings.JsonSerializationFailed, typeof(T).Name);
            throw new SoldeRoException(errorMessage, ex);
        }

        return output;
    }

    public static T DeserializeJson<T>(string json, bool isBase64 = false)
    {
        // Empty input is not an error: it gives null for reference types and the zero value for
        // structs.
        if (string.IsNullOrEmpty(json))
        {
            return default(T);
        }

        try
        {
            byte[] bytes;

            if (isBase64)
            {
                // Invalid Base64 throws FormatException here, which the catch below wraps like any
                // parse error.
                bytes = Convert.FromBase64String(json);
            }
            else
            {
                bytes = System.Text.Encoding.UTF8.GetBytes(json);
            }

            string jsonString = System.Text.Encoding.UTF8.GetString(bytes);

            return JsonConvert.DeserializeObject<T>(jsonString, _settings);
        }
        catch (Exception ex)
        {
            string errorMessage = string.Format(Strings.InvalidJson, typeof(T).Name);
            throw new SoldeRoException(errorMessage, ex);
        }
    }

    public static string RemoveJsonProperties(string json, params string[] fields)
    {
        try
        {
            // With date parsing off, date-like strings stay plain strings and are written back as
            // the same text instead of being reformatted.
            var settings = new JsonSerializerSettings
            {
                DateParseHandling = DateParseHandling.None,
            };

            var job = JsonConvert.DeserializeObject<JObject>(json, settings);

            // Only top-level properties are removed, and names that are absent are skipped without
            // error.
            foreach (var field in fields)
            {
                job.Remove(field);
            }

            string result = JsonConvert.SerializeObject(job, Formatting.None, settings);

            return result;
        }
        catch (Exception ex)
        {
            throw new SoldeRoException(Strings.RemoveFieldsFromJsonFailed, ex);
        }
    }

    public static string GetJsonToken(string json, string field)
    {
        var settings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
        };

        var job = JsonConvert.DeserializeObject<JObject>(json, settings);

        // Only top-level properties are looked up. For example, field "a" in {"a":{"b":1}} returns
        // {"b":1}, and a string value comes back with its quotes.
        var obj = job[field];

        if (obj == null)
        {
            return null;
        }

        return JsonConvert.SerializeObject(obj, Formatting.None, settings);
    }

    private class DataMemberContractResolver : DefaultContractResolver
    {
        /// <summary>
        /// Members without a DataMember attribute keep whatever the base resolver produced.
        /// </summary>
        protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);

            // Check for DataMember attribute and use custom configuration
            var dataMemberAttribute = member.GetCustomAttribute<DataMemberAttribute>();
            if (dataMemberAttribute != null)
            {
                // Use custom name if specified
                if (!string.IsNullOrEmpty(dataMemberAttribute.Name))
                {
                    property.PropertyName = dataMemberAttribute.Name;
                }

                // Apply default value handling
                if (!dataMemberAttribute.EmitDefaultValue)
                {
                    // Members holding their default value are left out when writing, so
                    // NullValueHandling.Include does not apply to them.
                    property.DefaultValueHandling = DefaultValueHandling.Ignore;
                }

                // Set required flag to Default so missing fields are ignored
                property.Required = Required.Default;
            }

            return property;
        }
    }

    /// <summary>
    /// Used by SerializeJson and DeserializeJson. Null members are written unless the resolver
    /// ignores defaults for them, and no $type metadata is read or written.
    /// </summary>
    private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
    {
        ContractResolver = new DataMemberContractResolver(), // Use custom contract resolver
        NullValueHandling = NullValueHandling.Include,
        Formatting = Formatting.None,
        DateFormatHandling = DateFormatHandling.IsoDateFormat,
        StringEscapeHandling = StringEscapeHandling.Default,
        TypeNameHandling = TypeNameHandling.None,
        Converters = new System.Collections.Generic.List<JsonConverter>
        {
            new DateTimeConverter()
        }
    };

    /// <summary>
    /// Custom converter to handle DateTime to string deserialization with UTC parsing
    /// </summary>
    private class DateTimeConverter : JsonConverter
    {
        /// <summary>
        /// Writing falls back to Json.NET's own IsoDateFormat output, so WriteJson is never reached
        /// through these settings.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanConvert(Type objectType)
        {
            var underlyingType = Nullable.GetUnderlyingType(objectType) ?? objectType;
            return underlyingType == typeof(DateTime);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var isNullable = Nullable.GetUnderlyingType(objectType) != null;
            var token = reader.Value;

            // JSON null gives null for DateTime? and DateTime.MinValue for a plain DateTime. An
            // empty string is treated the same way below.
            if (reader.TokenType == JsonToken.Null || token == null)
            {
                return isNullable ? (DateTime?)null : default(DateTime);
            }

            DateTime result;

            // The reader may already have turned the text into a DateTime or DateTimeOffset; the
            // latter is reduced to its UTC time. Other tokens go through ParseDate, so "0001-01-01
            // 00:00:00" becomes MaxDate.
            if (token is DateTime dateTime)
            {
                result = dateTime;
            }
            else if (token is DateTimeOffset dateTimeOffset)
            {
                result = dateTimeOffset.UtcDateTime;
            }
            else
            {
                string text = Convert.ToString(token, System.Globalization.CultureInfo.InvariantCulture);

                if (string.IsNullOrEmpty(text))
                {
                    return isNullable ? (DateTime?)null : default(DateTime);
                }

                result = DateUtils.ParseDate(text);
            }

            // Every path is normalized, so a value within one second of DateTime.MaxValue comes
            // out as the Utc-kind MaxDate.
            return DateUtils.NormalizeDate(result);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException("String to DateTime converter should only be used for deserialization.");
        }
    }
}
