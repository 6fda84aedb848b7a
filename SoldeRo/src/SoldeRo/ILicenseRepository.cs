namespace SoldeRo
{
    /// <summary>
    /// Repository interface responsible for license persistence.
    /// </summary>
    internal interface ILicenseRepository
    {
        /// <summary>
        /// Loads the license from storage.
        /// </summary>
        /// <returns>License data</returns>
        LicenseData LoadLicense();

        /// <summary>
        /// Stores the license to storage.
        /// </summary>
        /// <param name="license">License to store</param>
        void StoreLicense(LicenseData license);

        /// <summary>
        /// Saves offline request to file system.
        /// </summary>
        /// <param name="requestData">Request data to save</param>
        /// <param name="filePath">Target file path</param>
        /// <param name="isActivation">Whether this is an activation or deactivation request</param>
        /// <returns>Saved file path</returns>
        string SaveOfflineRequest(string requestData, string filePath, bool isActivation = true);

        /// <summary>
        /// Loads offline response from file system.
        /// </summary>
        /// <param name="filePath">File path to load from</param>
        /// <returns>Response file content</returns>
        string LoadOfflineResponse(string filePath);

        /// <summary>
        /// Clears all stored local data.
        /// </summary>
        void ClearLocalStorage();
    }
}
