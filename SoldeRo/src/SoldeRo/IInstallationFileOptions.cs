/*
 * Declares three string properties, each readable and writable by implementers.
 */
namespace SoldeRo
{
    public interface IInstallationFileOptions
    {
        string Version { get; set; }

        string Channel { get; set; }

        string Environment { get; set; }
    }
}
