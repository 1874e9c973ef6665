/*
 * A Java thread that detects a blocked main thread. Each cycle it posts a callback to the main
 * looper, sleeps for the configured interval, then checks whether the callback ran. If it did not,
 * and the debugger check does not excuse it, it builds an ANR snapshot and raises AppNotResponding
 * on this thread. Dispose or interruption ends the loop. The responsiveness and disposed flags are
 * volatile because different threads write and read them.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Android.OS;
using BB.Utils;
using Java.Lang;
using XLog;
using Debug = Android.OS.Debug;
using Thread = Java.Lang.Thread;

namespace BB.XA.ANRs
{
    internal class AndroidAnrWatchDog : Thread
    {
        /// <summary>
        /// Events start with no-op delegates so raising them needs no null check, even after every
        /// subscriber leaves.
        /// </summary>
        public event Action<AndroidAnrModel> AppNotResponding = _ => { };
        public event Action<InterruptedException> SleepInterrupted = _ => { };

        private readonly Logger _logger = LogManager.Default.GetLogger("AndroidAnrWatchDog", Logging.LogCategory.Core);
        private readonly int _timeoutIntervalMs;
        private readonly Handler _mainThreadContext;

        /// <summary>
        /// Callbacks posted but not yet run; only used in log messages.
        /// </summary>
        private long _queuedCallbacksCount;
        /// <summary>
        /// ANRs raised by this instance, used as each model's ordinal; only the loop thread changes
        /// it.
        /// </summary>
        private int _anrsDetectedCount;
        private volatile bool _uiIsStillResponsive;
        private volatile bool _isDisposed;

        public AndroidAnrWatchDog(TimeSpan sleepInterval, bool useDaemonThread)
        {
            // The cast truncates fractional milliseconds, so 5.0 s becomes 5000.
            _timeoutIntervalMs = (int) sleepInterval.TotalMilliseconds;
            _mainThreadContext = new Handler(Looper.MainLooper);
            Name = "BingoAndroidAnrWatchDog";
            // A daemon Java thread does not keep the process alive; this must be set before Start.
            Daemon = useDaemonThread;
        }

        /// <summary>
        /// False by default, so ANRs are reported even with a debugger attached unless this is set.
        /// </summary>
        public bool SkipANRsDuringDebugging { get; set; }

        public override void Run()
        {
            try
            {
                _logger.Info("ANR monitoring started.");

                // Any exception escaping the loop is logged and ends monitoring for good.
                Loop();
            }
            catch (System.Exception e)
            {
                _logger.Error("Unexpected exception received.", e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The loop checks this flag only at the start of a cycle, so a sleeping loop finishes
            // its current sleep first.
            _isDisposed = true;
            base.Dispose(disposing);
        }

        private void Loop()
        {
            var loopCycleStopwatch = new Stopwatch();
            var timeSinceLastResponseStopwatch = Stopwatch.StartNew();
            var waitTimeoutMs = _timeoutIntervalMs;
            while (!_isDisposed && !IsInterrupted)
            {
                loopCycleStopwatch.Restart();

                // The count is incremented before posting so the callback's decrement never sees a
                // value lower than it should.
                Interlocked.Increment(ref _queuedCallbacksCount);
                _mainThreadContext.Post(() =>
                {
                    // Set on the main thread; the loop clears it after each successful check.
                    _uiIsStillResponsive = true;
                    long queuedCallbacks = Interlocked.Decrement(ref _queuedCallbacksCount);
                    _logger.Trace($"Processing callback on main thread. Time since last processed callback: {timeSinceLastResponseStopwatch.Elapsed.TotalSeconds:F2} sec. Callback posted {loopCycleStopwatch.Elapsed.TotalMilliseconds:F3} ms ago. Queued callbacks left: {queuedCallbacks}.");
                    // Restarted on the main thread, so it measures time since the last callback
                    // actually ran. While the main thread stays blocked, each cycle raises another
                    // ANR with a growing TimeWithoutResponse and a higher ordinal.
                    timeSinceLastResponseStopwatch.Restart();
                });

                try
                {
                    // Java's Sleep throws InterruptedException when the thread is interrupted;
                    // that ends the loop after raising SleepInterrupted.
                    Sleep(waitTimeoutMs);
                }
                catch (InterruptedException e)
                {
                    _logger.Debug($"Interrupted. Loop cycle took: {loopCycleStopwatch.Elapsed.TotalMilliseconds:F1} ms. Time since last processed callback: {timeSinceLastResponseStopwatch.Elapsed.TotalSeconds:F2} sec. Queued callbacks: {Interlocked.Read(ref _queuedCallbacksCount)}.", e);
                    SleepInterrupted(e);
                    break;
                }

                if (_uiIsStillResponsive)
                {
                    _logger.Trace($"Main thread is still responsive. Loop cycle took: {loopCycleStopwatch.Elapsed.TotalSeconds:F2} sec. Time since last processed callback: {timeSinceLastResponseStopwatch.Elapsed.TotalSeconds:F2} sec.");
                    _uiIsStillResponsive = false;
                    continue;
                }
                
                // ANRs ignored under a debugger do not increase the ANR count.
                if (SkipANRsDuringDebugging)
                {
                    bool anrDuringDebugging = Debug.IsDebuggerConnected || Debug.WaitingForDebugger() || System.Diagnostics.Debugger.IsAttached;
                    if (anrDuringDebugging)
                    {
                        _logger.Warn($"ANR detected. But ignored because the debugger is connected. Loop cycle took: {loopCycleStopwatch.Elapsed.TotalSeconds:F2} sec. Time since last processed callback: {timeSinceLastResponseStopwatch.Elapsed.TotalSeconds:F2} sec.");
                        continue;   
                    }
                }
                
                _anrsDetectedCount++;
                // The snapshot is taken here, on the watchdog thread, while the main thread may
                // still be blocked, so its stack can show where it is stuck.
                var anr = AndroidAnrModel.Create(timeSinceLastResponseStopwatch.Elapsed, loopCycleStopwatch.Elapsed, _anrsDetectedCount);
                _logger.Info($"ANR detected. No response for {anr.TimeWithoutResponse.TotalSeconds:F2} sec. ANR #{_anrsDetectedCount}. Loop cycle took: {loopCycleStopwatch.Elapsed.TotalSeconds:F2} sec.");
                // Handlers run synchronously on this thread, so the next cycle starts only after
                // they return.
                AppNotResponding(anr);
            }
        }
    }
}
