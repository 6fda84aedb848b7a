using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace SoldeRo
{
    /// <summary>
    /// [Obsolete] Cross-process-safe license file storage. No longer required — with
    /// ExtendedOptions.EnableProcessSafety set, the SDK wraps its read-modify-write paths in a
    /// cross-process lock, so the default <see cref="LicenseFileStorage"/> can be used for multi-process access.
    /// </summary>
    [Obsolete("LicenseFileStorageEx is obsolete. For multi-process access set ExtendedOptions.EnableProcessSafety = true and use the default LicenseFileStorage; the SDK then handles cross-process locking and atomic read-modify-write at the transaction layer.")]
    [Guid("74FA0E04-B68F-43C0-A727-BB23C41D54C2"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    [Serializable]
    public class LicenseFileStorageEx : LicenseFileStorage
    {
        /// <summary>
        /// Created lazily by GetMutex on the first load, save or clear, then reused for the life of
        /// this instance; the finalizer disposes it.
        /// </summary>
        private Mutex _mutex;

        /// <summary>
        /// Name of a Mutex instance which is used for ensuring exclusive access to 
        /// license file across multiple processes.
        /// </summary>
        public string MutexName { get; set; }

        /// <summary>
        /// Maximum number of milliseconds which <see cref="LicenseManager"/>
        /// method can wait for exclusive maintenance of license file access.
        /// </summary>
        public int WaitTimeout { get; set; }

        /// <summary>
        /// Initializes new instance of LicenseFileStorageEx
        /// with default license file path.
        /// </summary>
        public LicenseFileStorageEx()
        {
            WaitTimeout = 5000;
        }

        /// <summary>
        /// Initializes new instance of LicenseFileStorageEx
        /// with custom license file path.
        /// </summary>
        /// <param name="licenseFilePath">Path to license file.
        /// If null or empty, default license file path is used.</param>
        public LicenseFileStorageEx(string licenseFilePath = null) : base(licenseFilePath)
        {
            WaitTimeout = 5000;
        }

        ~LicenseFileStorageEx()
        {
            if (_mutex != null)
            {
                _mutex.Dispose();
            }
        }

        /// <inheritdoc/>
        public override string LoadLicense()
        {
            // The lambda ignores its argument; it only reads the file while the lock is held.
            Func<string, string> action = (data) =>
            {
                return LoadFromFile();
            };

            return WithMutexHandling(action);
        }

        /// <inheritdoc/>
        public override void SaveLicense(string licenseData)
        {
            // Captures licenseData directly, so the value passed through WithMutexHandling is not
            // used by the lambda.
            Func<string, string> action = (data) =>
            {
                SaveToFile(licenseData);
                return null;
            };

            WithMutexHandling(action, licenseData);
        }

        /// <inheritdoc/>
        public override void Clear()
        {
            Func<string, string> action = (data) =>
            {
                DeleteFile();
                return null;
            };

            WithMutexHandling(action);
        }

        private string WithMutexHandling(Func<string, string> action, string licenseData = null)
        {
            var mutex = GetMutex();

            try
            {
                // WaitOne blocks at most WaitTimeout milliseconds (5000 by default); if the lock
                // is not acquired in that time the operation throws TimeoutException and the file
                // is not touched.
                if (mutex.WaitOne(WaitTimeout))
                {
                    try
                    {
                        return action(licenseData);
                    }
                    finally
                    {
                        mutex.ReleaseMutex();
                    }
                }
                else
                {
                    throw new TimeoutException(StringResolver.GetString(6771));
                }
            }
            catch (AbandonedMutexException abandonedMutexException)
            {
                ResponseValidator.Info(StringResolver.GetString(7557), null);
                ResponseValidator.Error(abandonedMutexException);

                mutex.ReleaseMutex();
                return action(licenseData);
            }
        }

        private Mutex GetMutex()
        {
            if (_mutex == null)
            {
                // When no MutexName is set, the name is derived from the license file path with
                // directory separators replaced by underscores, so every process using the same
                // file path shares one lock.
                if (string.IsNullOrEmpty(this.MutexName))
                    this.MutexName = StringResolver.GetString(8149) + this.LicenseFilePath().Replace(System.IO.Path.DirectorySeparatorChar, '_');

                // create a named system mutex
                _mutex = new Mutex(false, this.MutexName);
            }

            return _mutex;
        }
    }
}
