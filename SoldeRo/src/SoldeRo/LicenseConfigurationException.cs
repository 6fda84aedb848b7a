namespace SoldeRo
{
    /// <summary>
    /// Derives from SoldeRoException, so handlers catching that also catch this.
    /// </summary>
    public class LicenseConfigurationException : SoldeRoException
    {
        public LicenseConfigurationException(string message) : base(message)
        {
        }
    }
}
