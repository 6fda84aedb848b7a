// Stand-in for the commercial licensing library LogicNP.CryptoLicensing, which no package
// registry serves. It holds only the members the program calls. It stands for a licence check
// and always refuses: no code is ever Genuine and none carries evaluation data. Load and Save
// really keep the code, in a file in the user's application-data folder.
using System;
using System.IO;

namespace LogicNP.CryptoLicensing
{
    public enum LicenseStatus
    {
        Genuine,
        NotValidated,
        InvalidSignature
    }

    public class CryptoLicense
    {
        private readonly string storageFile;

        /// <param name="storageName">names the folder, under the user's application data, that keeps the code</param>
        public CryptoLicense(string storageName)
        {
            storageFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), storageName, "license.lic");
        }

        public string LicenseCode { get; set; }

        /// <summary>No code is genuine here: an empty one is not validated, any other has an invalid signature.</summary>
        public LicenseStatus Status
        {
            get { return string.IsNullOrEmpty(LicenseCode) ? LicenseStatus.NotValidated : LicenseStatus.InvalidSignature; }
        }

        public bool HasMaxUsageDays
        {
            get { return false; }
        }

        public int MaxUsageDays
        {
            get { return 0; }
        }

        public int CurrentUsageDays
        {
            get { return 0; }
        }

        /// <summary>Reads the stored code; false when none is stored.</summary>
        public bool Load()
        {
            if (!File.Exists(storageFile))
                return false;
            LicenseCode = File.ReadAllText(storageFile);
            return LicenseCode.Length > 0;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(storageFile));
            File.WriteAllText(storageFile, LicenseCode ?? "");
        }

        public bool IsEvaluationLicense()
        {
            return false;
        }

        public bool IsEvaluationExpired()
        {
            return false;
        }
    }
}
