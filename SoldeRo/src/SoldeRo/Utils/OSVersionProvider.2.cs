/*
 * Reports the operating system version as text from Environment.OSVersion.
 */
using System;

namespace SoldeRo.Utils
{
    public static class OSVersionProvider
    {
        public static string GetOsVersion()
        {
            return Environment.OSVersion.ToString();
        }
    }
}
