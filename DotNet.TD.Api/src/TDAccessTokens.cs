/*
 * Keeps a fixed callback URL and consumer key, and exposes the access token, the refresh token and
 * their expiry times as properties that read and write the application's Settings.Default store.
 * The property setters only change the in-memory settings. The static save methods assign the
 * values and then call Save, so the values are persisted. Two of the save methods write all four
 * values, while the access-only method leaves the refresh token and its expiry as they were.
 */
using DotNet.TD.Api.Properties;
using System;

namespace DotNet.TD.Api
{

    public class TDAccessTokens
    {
        // You must use HTTPS for the callback URL.
        public string CallbackUrl { get; } = "https://127.0.0.1";

        public string ConsumerKey { get; } = "YOUR_CONSUMER_KEY";

        /// <summary>
        /// Assigning through these properties updates Settings.Default without persisting it; a
        /// later Save call is needed for the value to outlast the process.
        /// </summary>
        public string RefreshToken
        {
            get { return Settings.Default.RefreshToken; }
            set { Settings.Default.RefreshToken = value; }
        }
        public string AccessToken
        {
            get { return Settings.Default.AccessToken; }
            set { Settings.Default.AccessToken = value; }
        }
        public DateTime ExpiresAt
        {
            get { return Settings.Default.ExpiresAt; }
            set { Settings.Default.ExpiresAt = value; }
        }
        public DateTime RefreshTokenExpiresAt
        {
            get { return Settings.Default.RefreshTokenExpiresAt; }
            set { Settings.Default.RefreshTokenExpiresAt = value; }
        }
        public static void SaveAppRegistrationSettings(string accessToken, string refreshToken, DateTime expiresAt, DateTime refreshExpiresAt) {
            Settings.Default.AccessToken = accessToken;
            Settings.Default.RefreshToken = refreshToken;
            Settings.Default.ExpiresAt = expiresAt;
            Settings.Default.RefreshTokenExpiresAt = refreshExpiresAt;
            // Save persists every pending setting, including any earlier changes made through the
            // property setters.
            Settings.Default.Save();
        }
        public static void SaveTokenRefreshSettings(string accessToken, string refreshToken, DateTime expiresAt, DateTime refreshExpiresAt) {
            Settings.Default.AccessToken = accessToken;
            Settings.Default.RefreshToken = refreshToken;
            Settings.Default.ExpiresAt = expiresAt;
            Settings.Default.RefreshTokenExpiresAt = refreshExpiresAt;
            Settings.Default.Save();
        }
        /// <summary>
        /// Only the access token and its expiry are replaced here, so the stored refresh token and
        /// its expiry remain valid for later use.
        /// </summary>
        public static void SaveTokenAccessSettings(string accessToken, DateTime expiresAt) {
            Settings.Default.AccessToken = accessToken;
            Settings.Default.ExpiresAt = expiresAt;
            Settings.Default.Save();
        }
    }
}
