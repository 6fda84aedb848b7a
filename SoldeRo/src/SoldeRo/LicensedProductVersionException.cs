namespace SoldeRo
{
    /// <summary>
    /// Derives from SoldeRoException, so handlers catching that also catch this.
    /// </summary>
    public class LicensedProductVersionException : SoldeRoException
    {
        public LicensedProductVersionException(string message) : base(message)
        {
        }
    }
}
