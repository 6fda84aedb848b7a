using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using SoldeRo;
using SoldeRo.Dto;

/// <summary>
/// Keeps borrowed floating features sorted by FloatingValidity, earliest first. It registers the
/// first one again once its lease is about to end.
/// </summary>
class FloatingFeatureWatcher
{
    private LicenseWatchdogCallback callback;
    private bool reportReregistration = false;
    private readonly License license;
    private readonly List<LicenseFeatureDto> features =
      new List<LicenseFeatureDto>();
    /// <summary>
    /// Created set, so the loop's first Wait returns at once.
    /// </summary>
    private readonly ManualResetEventSlim wakeEvent =
      new ManualResetEventSlim(true);

    private bool paused = false;
    private bool stopped = false;

    /// <summary>
    /// Method for initializing the watchdog.
    /// </summary>
    /// <param name="license">Main license.</param>
    /// <param name="callback">Callback to notify when events happens.</param>
    /// <param name="reportReregistration">Whether the callback is notified after a feature is registered again.</param>
    public FloatingFeatureWatcher(License license, LicenseWatchdogCallback callback, bool reportReregistration)
    {
        this.license = license;
        this.SetCallback(callback, reportReregistration);
        // The loop runs on a thread-pool thread and ends only after Shutdown sets stopped.
        ThreadPool.QueueUserWorkItem(this.Run);
    }

    /// <summary>
    /// Callback method for register events.
    /// </summary>
    /// <param name="callback">Callback to notify when events happens.</param>
    /// <param name="reportReregistration">Whether the callback is notified after a feature is registered again.</param>
    internal void SetCallback(LicenseWatchdogCallback callback, bool reportReregistration)
    {
        this.callback = callback;
        this.reportReregistration = reportReregistration;
    }

    /// <summary>
    /// Add event to watchdog.
    /// </summary>
    /// <param name="feature">Floating feature to be registered again before it expires.</param>
    public void AddFeature(LicenseFeatureDto feature)
    {
        // Only features that are floating or offline-floating and also borrowed or pending are
        // watched. Others are ignored.
        if (feature.IsFloating == false && feature.IsOfflineFloating == false)
            return;

        if (feature.IsBorrowedOrPending == false)
            return;

        this.features.Add(feature);
        // Sorting keeps the earliest expiry first. Setting the event makes the loop compute its
        // wait again from the new head.
        this.features.Sort(new ExpiryComparer());
        this.wakeEvent.Set();
    }

    /// <summary>
    /// Remove event from watchdog.
    /// </summary>
    /// <param name="featureCode">Feature code of licese that should be removed.</param>
    public void RemoveFeatureByCode(string featureCode)
    {
        if (this.features.Count == 0)
            return;

        LicenseFeatureDto matched = this.features.FirstOrDefault(feature => feature.Code == featureCode);
        if (matched == null)
            return;

        // The head is taken before removal. The loop is woken only when the removed code was the
        // head, because its expiry set the current wait.
        LicenseFeatureDto first = this.features.First();
        // Every entry with this code is removed, not only the first match.
        this.features.RemoveAll(feature => feature.Code == matched.Code);
        this.features.Sort(new ExpiryComparer());
        if (first.Equals(matched) == false)
        {
            return;
        }
        this.wakeEvent.Set();
    }

    /// <summary>
    /// Remove event from watchdog if license can float.
    /// </summary>
    /// <param name="feature">Feature that should be removed.</param>
    public void RemoveFeature(LicenseFeatureDto feature)
    {
        if(feature == null)
            return;
        this.RemoveFeatureByCode(feature.Code);
    }

    /// <summary>
    /// Resume all registered events in watchdog.
    /// </summary>
    public void Resume()
    {
        this.paused = false;
        this.wakeEvent.Set();
    }

    /// <summary>
    /// Pause all registered events in watchdog.
    /// </summary>
    public void Pause()
    {
        // Does not wake the loop. The loop notices at its next wakeup, then waits without a
        // timeout until Resume.
        this.paused = true;
    }

    private void Shutdown()
    {
        this.stopped = true;
        this.wakeEvent.Set();
    }

    private void Run(object state)
    {
        int? waitSeconds = new int?();
        this.wakeEvent.Set();
        this.stopped = false;
        while (true)
        {
            // No value means wait until signalled: nothing is watched, or the watcher is paused.
            if (waitSeconds.HasValue)
                this.wakeEvent.Wait((waitSeconds.Value * 1000));
            else
                this.wakeEvent.Wait();

            if (this.stopped == true)
            {
                return;
            }

            if (this.paused == true)
            {
                waitSeconds = new int?();
                this.wakeEvent.Reset();
                continue;
            };

            if (this.features.Count == 0)
            {
                waitSeconds = new int?();
                this.wakeEvent.Reset();
                continue;
            }

            {
                LicenseFeatureDto current = this.features.First();
                DateTime? validity = current.FloatingValidity;
                // A lease ending within 10 seconds, or already ended, is due. For example,
                // validity 12:00:05 and now 11:59:56 give threshold 12:00:06, so it is due.
                DateTime threshold = DateTime.Now.AddSeconds(10d);

                if (validity.HasValue && threshold > validity.Value)
                {
                    LicenseFeature licenseFeature = this.license.Features().First(feature => feature.Code == current.Code);
                    try
                    {
                        // The entry is removed before registering. If registration fails it is
                        // added back below, so the feature stays watched.
                        this.features.RemoveAll(feature => feature.Code == current.Code);
                        this.license.RegisterFloatingFeature(licenseFeature);
                        if(this.reportReregistration == true)
                            this.callback(null);
                    }
                    catch (SoldeRoException exception)
                    {
                        this.features.Add(current);
                        if (exception is NetworkException || exception is LicenseServerException)
                        {
                            this.callback(exception);
                            waitSeconds = 10;
                            this.wakeEvent.Set();
                            continue;
                        }
                        else
                        {
                            // Other license errors are reported and then pause the watcher.
                            // Nothing is registered again until Resume.
                            this.callback(exception);
                            this.Pause();
                            waitSeconds = 0;
                            continue;
                        }
                    }
                    this.features.Sort(new ExpiryComparer());
                }
                // The wait runs to the head's validity itself, so after waking the 10-second
                // threshold is already passed.
                waitSeconds = this.GetSecondsUntilExpiry();
                this.wakeEvent.Reset();
            }
        }
    }

    private int? GetSecondsUntilExpiry()
    {
        if (this.features.Count > 0)
        {
            DateTime? validity = this.features.First().FloatingValidity;
            DateTime now = DateTime.Now;
            TimeSpan? remaining = validity.HasValue ? (validity.GetValueOrDefault() - now) : new TimeSpan?();
            double seconds = remaining.Value.TotalSeconds;
            // Clamped at 0, so an expired head makes the next wait return at once. Truncation
            // example: 90.7 seconds gives 90.
            int result = Math.Max((int)seconds, 0);
            return result;
        }

        return new int?();
    }

    /// <summary>
    /// Dispose the watchdog if reference is removed.
    /// </summary>
    ~FloatingFeatureWatcher()
    {
        // Sets stopped so the loop returns at its next wakeup.
        this.Shutdown();
    }

    /// <summary>
    /// Class for comparing two features by floating validity - earliest first.
    /// </summary>
    private class ExpiryComparer : IComparer<LicenseFeatureDto>
    {
        /// <summary>
        /// Both features need FloatingValidity. Value throws on a null validity and aborts the
        /// sort.
        /// </summary>
        public int Compare(LicenseFeatureDto left, LicenseFeatureDto right)
        {
            DateTime leftValidity = left.FloatingValidity.Value;
            DateTime rightValidity = right.FloatingValidity.Value;

            return leftValidity.CompareTo(rightValidity);
        }
    }
}
