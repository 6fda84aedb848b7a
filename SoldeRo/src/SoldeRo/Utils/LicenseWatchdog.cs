using System;
using System.Threading;

namespace SoldeRo.Utils
{
    /// <summary>
    /// Rechecks the license on a thread-pool thread every _actualTimeout milliseconds until Stop is
    /// called or Check throws.
    /// </summary>
    internal class LicenseWatchdog
    {
        public const uint MinTimeout = 1u;
        // Timeout before checking the license validity when it is not floating and not metered.
        public const uint DefautTimeoutNF = 60u; // 60 minutes.
        public const int TimeoutAdjustment = 10000; // 10 seconds.

        private License _license;
        private LicenseWatchdogCallback _callback;
        private uint _timeout;
        private int _actualTimeout;

        private bool _delayedStart;

        private ManualResetEventSlim _finishEvent;
        private ManualResetEventSlim _forceExitEvent;

        public LicenseWatchdog(License license, LicenseWatchdogCallback callback, uint timeout)
        {
            _license = license;
            _callback = callback;
            // In minutes. The millisecond product fits an int only up to 35791 minutes.
            _timeout = timeout;
            _delayedStart = false;

            _forceExitEvent = new ManualResetEventSlim();
            _finishEvent = new ManualResetEventSlim(true);

            // Set only when the timeout comes from the license, so an explicit timeout never gets
            // the 10-second reduction.
            var floating = false;

            // If an invalid timeout is provided, calculate it according to the license properties.
            if (timeout <= 0)
            {
                // Only zero reaches this branch, because timeout is unsigned.
                if (license.IsFloating())
                {
                    // Floating license timeout by default is set to the floating timeout of the license.
                    floating = true;
                    // Raised to at least one minute, so the reduced wait stays positive: 60000 -
                    // 10000 = 50000 ms.
                    _timeout = license.FloatingTimeout();
                    if (_timeout < MinTimeout)
                        _timeout = MinTimeout;
                }
                else
                {
                    // licenses are checked by default every 60 minutes.
                    _timeout = DefautTimeoutNF;
                }
            }

            // Timeout is specified in minutes, while the watchdog thread waits in milliseconds.
            _actualTimeout = (int)_timeout * 60 * 1000;

            // To ensure that the license check get triggered before the floating timeout.
            if (floating)
                _actualTimeout -= TimeoutAdjustment;
        }

        public LicenseWatchdogCallback GetCallback() { return _callback; }

        public uint GetTimeout() { return _timeout; }

        // The watchdog is started by a call to this method, it stays active until one of those conditions is satisfied:
        // - The call to @stop is made.
        // - The license becomes invalid.
        // - A timeout occurs while waiting for the license response.
        // - Another fatal exception occurs.
        // When the license becomes invalid, the callback gets triggered to inform the client.
        public void Run(bool delayStart = false)
        {
            // Reset before queuing, so a Stop right after Run waits for the worker instead of
            // returning at once.
            _finishEvent.Reset();
            _delayedStart = delayStart;

            ThreadPool.QueueUserWorkItem(WatchdogFunc);
        }

        // The watchdog is manually stopped by a call to this method.
        public void Stop()
        {
            // Before any Run the finish event starts set, so Stop returns at once. The final reset
            // lets Run start again.
            _forceExitEvent.Set();
            WaitFinish();
            _forceExitEvent.Reset();
        }

        private void WatchdogFunc(object obj)
        {
            // Wait for the grace period in synchronized licensing to pass
            if (_delayedStart && WaitForceExit())
            {
                // An exit during the delayed start ends the worker without any check and without
                // the callback.
                _finishEvent.Set();
                return;
            }

            try
            {
                Logger.LogMsg("License watchdog started");

                do
                {
                    // The first check runs immediately, or after the delay, and then again after
                    // each interval.
                    _license.Check(null);

                } while (!WaitForceExit());
            }
            catch (SoldeRoException ex)
            {
                FinishWatchdog(ex);
                return;
            }
            catch (Exception ex)
            {
                // Other exceptions are wrapped so the callback always receives a
                // SoldeRoException.
                FinishWatchdog(new UnknownSoldeRoException("Unexpected exception encountered.", ex));
                return;
            }

            FinishWatchdog();
        }

        private void FinishWatchdog(SoldeRoException ex = null)
        {
            Logger.LogMsg("License watchdog finished");
            // Set before the callback, so a callback that calls Stop does not block on WaitFinish.
            _finishEvent.Set();

            if (ex != null)
                _callback.Invoke(ex);
        }

        private void WaitFinish()
        {
            _finishEvent.Wait();
        }

        // Waits for the force exit event to be triggered
        // @return True if the event was triggered, and false if the timeout was hit.
        private bool WaitForceExit()
        {
            return _forceExitEvent.Wait(_actualTimeout);
        }
    }
}
