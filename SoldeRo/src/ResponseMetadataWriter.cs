/*
 * Copies metadata from raw response JSON onto an already built DTO. GetRawValue parses the text
 * with JavaScriptSerializer and picks one top-level value, GetValueJson and GetArrayItemsJson
 * serialize that value back to JSON text, and ApplyMetadata chains them, re-parsing a nested
 * object's text to reach its own Strings.byy(2466) entry, storing each result as a JSON string.
 */
using System.Web.Script.Serialization;
using SoldeRo.Dto;
using SoldeRo.Dto.ProductDetails;
using System.Collections.Generic;

static class ResponseMetadataWriter
{
    private static object GetRawValue(string json, string key)
    {
        JavaScriptSerializer serializer = new JavaScriptSerializer();

        // The text must be a JSON object; a missing key yields null.
        Dictionary<string, object> values = (Dictionary<string, object>)serializer.DeserializeObject(json);

        object value;
        if(values.TryGetValue(key, out value) == true)
        {
            return value;
        }

        return null;
    }

    private static string GetValueJson(string json, string key)
    {
        JavaScriptSerializer serializer = new JavaScriptSerializer();

        object value = GetRawValue(json, key);
        if (value != null)
            return serializer.Serialize(value);

        return null;
    }

    private static string[] GetArrayItemsJson(string json, string key)
    {
        JavaScriptSerializer serializer = new JavaScriptSerializer();

        object value = GetRawValue(json, key);
        if (value != null)
        {
            List<string> items = new List<string>();

            // JavaScriptSerializer yields JSON arrays as object[]; each element is serialized
            // separately so each feature keeps its own JSON text.
            object[] array = value as object[];
            for (int index = 0; index < array.Length; index++)
            {
                object item = array[index];
                items.Add(serializer.Serialize(item));
            }

            return items.ToArray();
        }

        return null;
    }

    /// <summary>
    /// Types are tested in order and the first match returns; the response is changed in place, and
    /// other types are left untouched.
    /// </summary>
    public static void ApplyMetadata<TResponse>(string json, ref TResponse response)
    {
        if(response is BaseResponseDto == true)
        {
            (response as BaseResponseDto).Metadata = GetValueJson(json, Strings.byy(2466));

            (response as BaseResponseDto).ProductDetails.Metadata = GetValueJson(GetValueJson(json, Strings.byy(2079)), Strings.byy(2466));

            int featureIndex = 0;
            // Items map by position, item i filling ProductFeatures[i], so the DTO's feature list
            // must have at least as many entries, in the same order.
            string[] featureItems = GetArrayItemsJson(json, Strings.byy(2060));
            string[] items = featureItems;
            int index;
            for (index = 0; index < items.Length; index++)
            {
                string featureJson = items[index];
                (response as BaseResponseDto).ProductFeatures[featureIndex].Metadata = GetValueJson(featureJson, Strings.byy(2466));
                featureIndex++;
            }

            (response as BaseResponseDto).LicensedTo.Metadata = GetValueJson(GetValueJson(json, Strings.byy(2151)), Strings.byy(2466));
            return;
        }

        if (response is ProductDetailsResponseDto == true)
        {
            (response as ProductDetailsResponseDto).Metadata = GetValueJson(json, Strings.byy(2466));
            return;
        }

        if (response is GetCustomerLicenseUsersResponceDto == true)
        {
            (response as GetCustomerLicenseUsersResponceDto).Customer.Metadata = GetValueJson(GetValueJson(json, Strings.byy(2151)), Strings.byy(2466));
            return;
        }
    }
}
