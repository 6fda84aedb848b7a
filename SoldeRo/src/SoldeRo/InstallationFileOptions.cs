/*
 * Carries the version, and optionally the channel and environment, that identify a wanted
 * installation file. All properties are settable, so callers can also fill them after using the
 * empty constructor.
 */
using System;
using System.Runtime.InteropServices;
namespace SoldeRo
{
    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("D3151821-3E95-44F1-A941-D8415A74AE19")]
    public class InstallationFileOptions : IInstallationFileOptions
    {
        public InstallationFileOptions()
        {
        }

        /// <summary>
        /// Environment stays null here, and so does Channel when it is omitted.
        /// </summary>
        public InstallationFileOptions(string version, string channel = null)
        {
            Version = version;
            Channel = channel;
        }

        public InstallationFileOptions(string version, string channel, string environment)
        {
            Version = version;
            Channel = channel;
            Environment = environment;
        }

        public string Version { get; set; }

        public string Channel { get; set; }

        public string Environment { get; set; }
    }
}
