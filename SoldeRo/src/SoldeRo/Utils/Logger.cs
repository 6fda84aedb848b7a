/*
 * Appends timestamped entries to one text log file under LogFolder, and does nothing while
 * LogFolder is null or IsDisabled is true. Every writer checks IsDisabled, takes the static lock,
 * opens the file through OpenLog, writes a stamp line plus its entry, and disposes the writer, so
 * the file is not held open between calls. The lock serializes writers within one process, and
 * OpenLog retries when the file is busy. Logging failures are swallowed: an entry whose file
 * cannot be opened is simply dropped.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace SoldeRo.Utils
{
    // Class to handle log operations.
    internal class Logger
    {
        /// \brief Set the log folder, otherwise logs are disabled
        public static string LogFolder { get; set; }

        public const string LogFileName = "SoldeRoLog.txt";
        
        ///< Lock to sync writing to the log file
        private static readonly object _lock = new object();

        public static bool IsDisabled {get; set;} = false;

        ///
        /// \return file path to the log, if log folder is set
        public static string LogFilePath()
        {
            // Without a folder there is no path, and OpenLog treats that as logging being off.
            if (LogFolder == null)
                return null;

            // GetFullPath turns a relative LogFolder into an absolute path against the current
            // working directory.
            var path = Path.Combine(LogFolder, LogFileName);
            return Path.GetFullPath(path);
        }

        public static void DeleteLog()
        {
            // Any error while deleting is ignored.
            try
            {
                var logPath = LogFilePath();
                if (string.IsNullOrEmpty(logPath))
                    return;

                if (File.Exists(logPath))
                    File.Delete(logPath);
            }
            catch
            {
            }
        }

        ///
        /// \brief Logs requests to SoldeRo cloud services
        public static void LogRequest(string request, string requestDetails = null)
        {
            if (IsDisabled)
                return;

            lock (_lock)
            {
                // OpenLog returns null when there is no path or the file cannot be opened, and the
                // entry is then dropped.
                var logger = OpenLog();
                if (logger == null)
                    return;

                // The file is closed even when a write fails.
                using (logger)
                {
                    WriteStamp(logger);

                    StringBuilder log = new StringBuilder();
                    log.Append("Request: ").Append(request);

                    if (requestDetails != null)
                        log.Append(", data - ").Append(requestDetails);

                    // A request gets no trailing blank line while LogResponse ends with one, so a
                    // request followed by its response reads as one block.
                    logger.WriteLine(log);
                }
            }
        }

        /// 
        /// \brief Logs responses to SoldeRo cloud services
        public static void LogResponse(int responseCode, string responseBody)
        {
            if (IsDisabled)
                return;

            lock (_lock)
            {
                var logger = OpenLog();
                if (logger == null)
                    return;

                using (logger)
                {
                    WriteStamp(logger);

                    StringBuilder log = new StringBuilder($"Response: code {responseCode}");
                    if (!string.IsNullOrEmpty(responseBody))
                    {
                        log.Append(", data - ")
                           .Append(responseBody);
                    }

                    logger.WriteLine(log);
                    logger.WriteLine();
                }
            }
        }

        ///
        /// \brief Logs exceptions
        public static void LogException(string name, string msg, string details = null)
        {
            if (IsDisabled)
                return;

            lock (_lock)
            {
                var logger = OpenLog();
                if (logger == null)
                    return;

                using (logger)
                {
                    WriteStamp(logger);

                    logger.WriteLine("Exception encountered: {0}, {1}", name, msg);

                    if (details != null)
                        logger.WriteLine("Exception details: " + details);

                    logger.WriteLine();
                }
            }
        }

        ///
        /// \brief Logs exceptions
        public static void LogException(Exception ex)
        {
            if (IsDisabled)
                return;

            lock (_lock)
            {
                var logger = OpenLog();
                if (logger == null)
                    return;

                using (logger)
                {
                    WriteStamp(logger);

                    WriteException(logger, ex);

                    // Walks the InnerException chain nearest first, one line per inner exception,
                    // until it reaches null.
                    for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
                        WriteException(logger, inner, true);

                    logger.WriteLine();
                }
            }
        }

        ///
        /// Records a message, together with optional details string, in the log
        public static void LogMsg(string msg, string details = null)
        {
            if (IsDisabled)
                return;

            lock (_lock)
            {
                var logger = OpenLog();
                if (logger == null)
                    return;

                using (logger)
                {
                    WriteStamp(logger);

                    if (string.IsNullOrEmpty(details))
                        logger.WriteLine(msg);
                    else
                        logger.WriteLine("{0}: {1}", msg, details);

                    logger.WriteLine();
                }
            }
        }

        /// <summary>
        /// The stamp records process ID, managed thread ID and local time, so entries from
        /// different processes and threads sharing the file can be told apart.
        /// </summary>
        private static void WriteStamp(StreamWriter logger)
        {
            logger.WriteLine("Process {0} Thread {1}, {2}", Process.GetCurrentProcess().Id, Thread.CurrentThread.ManagedThreadId, DateTime.Now);
        }

        private static void WriteException(StreamWriter logger, Exception ex, bool isInner = false)
        {
            string prefix = isInner ? "Inner exception" : "Exception encountered";
            // TargetSite is the method that threw; when it is null it prints as empty.
            logger.WriteLine("{0}: {1}, {2} At {3}", prefix, ex.GetType().FullName, ex.Message, ex.TargetSite);
        }

        private static StreamWriter OpenLog()
        {
            string path;
            try
            {
                path = LogFilePath();
                if (string.IsNullOrEmpty(path))
                    return null;

                // Ensure the destination folder exists
                DataHandler.GetParentDirAndEnsureExists(path);
            }
            catch
            {
                // A failure to build the path or create the folder silently skips this entry.
                return null;
            }

            // Possibly another process is writing to the log, we try to open it 3 times, waiting 1 sec after each attempt.
            StreamWriter logger = null;
            // retries is checked before it is incremented, so failures at retries 0 through 3 each
            // sleep one second and the fifth failure gives up: at most five opens and about four
            // seconds before null is returned.
            int retries = 0;
            while (logger == null)
            {
                try
                {
                    logger = File.AppendText(path);
                    // AutoFlush pushes each WriteLine to the file at once.
                    logger.AutoFlush = true;
                }
                catch
                {
                    if (retries > 3)
                        break;
                    retries++;
                    Thread.Sleep(1000);
                }
            }

            return logger;
        }
    }
}
