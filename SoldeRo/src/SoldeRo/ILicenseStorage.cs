namespace SoldeRo
{
    /// <summary>
    /// Keeps the license data between checks.
    /// </summary>
    public interface ILicenseStorage
    {
        void SaveLicense(string licenseData);

        string LoadLicense();

        void Clear();
    }
}
