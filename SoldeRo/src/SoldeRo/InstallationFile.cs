/*
 * Describes one downloadable installation package: where it lives, its MD5 hash, version data,
 * release date, links, channel, size and environment. The full constructor converts the date and
 * size text into typed values. All properties have private setters, so after construction the
 * object only exposes what was passed in.
 */
using System;
using System.Runtime.InteropServices;
namespace SoldeRo
{
    [Serializable]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1FB87AFE-5311-3518-A2D1-87050810BFCC")]
    public class InstallationFile : IInstallationFile
    {
	/// <summary>
	/// Leaves every string null, ReleaseDate at DateTime's default and Size at 0.
	/// </summary>
	public InstallationFile()
        {
        }

        public InstallationFile(string url, string md5hash, string version, string requiredVersion, string releaseDate, string eulaLink, string releaseNotesLink, string channel, string size, string environment)
        {
            Url = url;
            Md5Hash = md5hash;
            Version = version;
            RequiredVersion = requiredVersion;
            // The release date text is turned into a DateTime by DateParser.
            ReleaseDate = DateParser.GetDate(releaseDate);
            EulaLink = eulaLink;
            ReleaseNotesLink = releaseNotesLink;
            Channel = channel;
            // Text that is not a valid uint falls back to 0, for example "4096" gives 4096, while
            // "-1", "abc", "" or null give 0.
            if (uint.TryParse(size, out var result))
            {
                Size = result;
            }
            else
            {
                Size = 0u;
            }

            Environment = environment;
        }

        public string Url { get; private set; }

        public string Md5Hash { get; private set; }

        public string Version { get; private set; }

        public string RequiredVersion { get; private set; }

        public DateTime ReleaseDate { get; private set; }

        public string EulaLink { get; private set; }

        public string ReleaseNotesLink { get; private set; }

        public string Channel { get; private set; }

        public uint Size { get; private set; }

        public string Environment { get; private set; }
    }
}
