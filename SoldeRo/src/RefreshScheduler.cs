using System;
using System.Threading;

/// <summary>
/// Raises the heartbeat shortly before each interval ends. The interval length is read again from
/// secondsCallback after every wait.
/// </summary>
class RefreshScheduler : IDisposable
{
    /// <summary>
    /// Created set, so the worker's first Wait returns at once and the interval is checked
    /// immediately on Start.
    /// </summary>
    private readonly ManualResetEventSlim wakeEvent =
      new ManualResetEventSlim(true);

    private readonly Action heartbeatCallback;
    private readonly Func<int?> secondsCallback;
    private Thread workerThread;
    private bool stopRequested;
    private bool skipNextHeartbeat;

    /// <summary>
    /// The heartbeat falls due this many seconds before the interval ends. For example, 3600
    /// seconds left gives a wait of 3000.
    /// </summary>
    private const int AdvanceSeconds = 600;

    /// <summary>
    /// Heartbeat mechanism that raises heartbeat events in regular intervals.
    /// By default, heartbeats are raised 600 seconds before the end of the interval.
    /// </summary>
    /// <param name="heartbeatCallback">Callback to notify when heartbeat arrived.</param>
    /// <param name="secondsCallback">Callback that returns the seconds left in the current interval.</param>
    public RefreshScheduler(Action heartbeatCallback, Func<int?> secondsCallback)
    {
        if (heartbeatCallback == null)
            throw new ArgumentNullException(Strings.byy(2740));

        this.heartbeatCallback = heartbeatCallback;

        if (secondsCallback == null)
            throw new ArgumentNullException(Strings.byy(2398));

        this.secondsCallback = secondsCallback;
    }

    public bool IsRunning => this.workerThread?.IsAlive == true;

    public void Start()
    {
        if (IsRunning == true)
            return;

        this.skipNextHeartbeat = false;
        {
            this.stopRequested = false;
            this.workerThread = new Thread(Run)
            {
                IsBackground = true
            };
            this.workerThread.Start();
            this.wakeEvent.Set();
            return;
        }
    }

    /// <summary>
    /// Stop the watchdog, operation is synchronous.
    /// </summary>
    public void Stop()
    {
        if (this.workerThread == null)
            return;

        this.skipNextHeartbeat = true;
        {
            this.stopRequested = true;
            this.wakeEvent.Set();
            this.workerThread.Join();
            this.workerThread = null;
            return;
        }
    }

    /// <summary>
    /// Wakes the watchdog so that the interval is read again from the callback; the next heartbeat is skipped.
    /// </summary>
    public void Wake()
    {
        this.skipNextHeartbeat = true;
        this.wakeEvent.Set();
    }

    private int GetWaitSeconds()
    {
        int waitSeconds;

        try
        {
            int? remaining = this.secondsCallback();

            // A null interval returns 0, which Run turns into a 300-second poll.
            if(remaining.HasValue != true)
            {
                waitSeconds = 0;
            }
            else
            {
                int beforeEnd = remaining.Value - AdvanceSeconds;
                // Inside the last 600 seconds, or past the end, the wait is 1 second, which Run
                // treats as the heartbeat being due.
                if(beforeEnd <= 0)
                {
                    waitSeconds = 1;
                }
                else
                {
                    waitSeconds = beforeEnd;
                }
            }
        }
        catch
        {
            // If secondsCallback throws, the interval is read again after 60 seconds.
            waitSeconds = 60;
        }

        return waitSeconds;
    }

    private void Run()
    {
        try
        {
            while (true)
            {
                int waitSeconds = this.GetWaitSeconds();

                if (waitSeconds == 0)
                {
                    waitSeconds = 300;
                }

                // Returns early when Start, Stop or Wake sets the event.
                this.wakeEvent.Wait(waitSeconds * 1000);
                this.wakeEvent.Reset();

                if (this.stopRequested)
                    break;

                if (this.skipNextHeartbeat == true)
                {
                    this.skipNextHeartbeat = false;
                    continue;
                }

                // The interval is read again so a heartbeat is raised only inside the 600-second
                // window, even when the wait ended early.
                if (this.GetWaitSeconds() <= 1)
                    this.heartbeatCallback();
            }
        }
        catch (Exception)
        {
            // Any exception, including one from heartbeatCallback, ends the thread. IsRunning then
            // reports false, and Start can run a new one.
            return;
        }
    }

    /// <summary>
    /// Dispose method that stops the watchdog synchronously.
    /// </summary>
    public void Dispose()
    {
        this.Stop();
        this.wakeEvent.Dispose();
    }
}
