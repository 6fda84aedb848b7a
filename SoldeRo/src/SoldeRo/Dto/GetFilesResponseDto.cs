/*
 * Data contract carrying an installation file, its version and an MD5 hash, each read from a named
 * key.
 */
using System.Runtime.Serialization;

namespace SoldeRo.Dto
{
    [DataContract]
    internal class GetFilesResponseDto
    {
        /// <summary>
        /// Matched against the key exactly as spelled here.
        /// </summary>
        [DataMember(Name = "intallation_file")]
        public string InstallationFile { get; set; }

        [DataMember(Name = "version")]
        public string Version { get; set; }

        [DataMember(Name = "hash_md5")]
        public string Md5Hash { get; set; }

    }
}
