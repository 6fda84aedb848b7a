using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace SoldeRo.Utils
{
    ///
    /// \brief Provides serialization and deserialization methods
    internal static class Serializer
    {
        ///
        /// \brief Serializes an object to JSON string.
        /// \param obj The object to serialize.
        /// \param base64Encode Pass TRUE to base64 encode to the result JSON string.
        /// \return JSON string.
        public static string Serialize<T>(T obj, bool base64Encode = false)
        {
            // Any failure is rethrown as SoldeRoException naming the type.
            try
            {
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));

                MemoryStream stream = new MemoryStream();
                ser.WriteObject(stream, obj);

                byte[] data = stream.ToArray();

                if (base64Encode)
                    return Convert.ToBase64String(data);

                // The JSON bytes are decoded as UTF-8.
                return Encoding.UTF8.GetString(data);
            }
            catch (Exception ex)
            {
                throw new SoldeRoException($"Could not serialize object of {typeof(T).Name}.", ex);
            }
        }

        /// \brief Deserializes an object from JSON string.
        /// \param data JSON string.
        /// \param base64Decode Pass TRUE to decode base64 from the JSON string.
        /// \return Object or NULL if error occurs.
        public static T Deserialize<T>(string data, bool base64Decode = false)
        {
            // Null or empty input returns default without parsing. Bad base64 or JSON throws, and,
            // unlike Serialize, is not wrapped.
            if (string.IsNullOrEmpty(data))
                return default;

            byte[] bt;
            if (base64Decode)
                bt = Convert.FromBase64String(data);
            else
                bt = Encoding.UTF8.GetBytes(data);

            using (MemoryStream stream = new MemoryStream(bt))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }
    }
}
