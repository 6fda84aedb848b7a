namespace DotNet.OrderEntry.TDForm
{
    public static class CryptoLicenseConfig
    {
        /// <summary>
        /// The code saved when no license is stored yet. This build ships no trial code, so the
        /// saved code holds no working license and activation is asked for.
        /// </summary>
        public static string trialLicense = "";
    }
}
