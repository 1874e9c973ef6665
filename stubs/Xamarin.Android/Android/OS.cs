// Stand-in for Android.OS of Xamarin.Android: Bundle, Looper/Handler that really run posted work, Build values of this host, Debug, StatFs, PowerManager.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Android.Content;

namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public class Bundle : Java.Lang.Object, IParcelable
    {
        private readonly Dictionary<string, object> _values;

        public Bundle()
        {
            _values = new Dictionary<string, object>();
        }

        public Bundle(int capacity)
        {
            _values = new Dictionary<string, object>(capacity);
        }

        public int Size() => _values.Count;
        public bool IsEmpty => _values.Count == 0;
        public bool ContainsKey(string key) => _values.ContainsKey(key);
        /// <summary>
        /// Returns a copy of the keys, so removing from it leaves the bundle unchanged, unlike
        /// Android, whose keySet is backed by the bundle's map.
        /// </summary>
        public ICollection<string> KeySet() => _values.Keys.ToList();
        public object Get(string key) => _values.TryGetValue(key, out var value) ? value : null;
        public void Remove(string key) => _values.Remove(key);
        public void PutString(string key, string value) => _values[key] = value;
        public void PutInt(string key, int value) => _values[key] = value;
        public void PutParcelable(string key, IParcelable value) => _values[key] = value;

        public void PutAll(Bundle bundle)
        {
            if (bundle == null) return;
            foreach (var pair in bundle._values)
            {
                _values[pair.Key] = pair.Value;
            }
        }

        public string GetString(string key) => Get(key) as string;
        public string GetString(string key, string defaultValue) => GetString(key) ?? defaultValue;
        public int GetInt(string key, int defaultValue = 0) => Get(key) is int value ? value : defaultValue;

        public override string ToString() => "Bundle[{" + string.Join(", ", _values.Select(p => p.Key + "=" + p.Value)) + "}]";
    }

    /// <summary>
    /// A thread's message loop. The main looper belongs to the thread that created the Application
    /// (or first asked for it): work posted to it goes through that thread's SynchronizationContext
    /// when it has one, otherwise through a dedicated thread that runs the queue in order.
    /// </summary>
    public sealed class Looper : Java.Lang.Object
    {
        private static readonly object Sync = new object();
        private static Looper _main;
        [ThreadStatic] private static Looper _current;

        private readonly SynchronizationContext _context;
        private readonly BlockingCollection<Action> _queue;

        private Looper(SynchronizationContext context)
        {
            _context = context;
            if (_context != null)
            {
                _current = this;
                Thread = Java.Lang.Thread.CurrentThread();
                return;
            }

            _queue = new BlockingCollection<Action>();
            var thread = new Java.Lang.Thread(new Java.Lang.Runnable(Loop)) { Name = "main", Daemon = true };
            Thread = thread;
            thread.Start();
        }

        public Java.Lang.Thread Thread { get; }

        public static Looper MainLooper
        {
            get
            {
                lock (Sync)
                {
                    return _main ??= new Looper(SynchronizationContext.Current);
                }
            }
        }

        public static Looper MyLooper() => _current;

        internal static void PrepareMainLooper()
        {
            _ = MainLooper;
        }

        internal void Enqueue(Action action)
        {
            if (_context != null)
            {
                _context.Post(_ => action(), null);
            }
            else
            {
                _queue.Add(action);
            }
        }

        private void Loop()
        {
            _current = this;
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    if (!Android.Runtime.AndroidEnvironment.RaiseThrowable(e))
                    {
                        Console.Error.WriteLine("Unhandled exception on the main looper: " + e);
                    }
                }
            }
        }
    }

    /// <summary>Runs posted work on its looper, at once or after a delay; pending work can be removed.</summary>
    public class Handler : Java.Lang.Object
    {
        private readonly object _sync = new object();
        private readonly List<Pending> _pending = new List<Pending>();

        /// <summary>
        /// Falls back to the main looper on a thread without one, where Android's parameterless
        /// Handler constructor throws.
        /// </summary>
        public Handler() : this(Looper.MyLooper() ?? Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            Looper = looper;
        }

        public Looper Looper { get; }

        public bool Post(Action action) => Schedule(new Pending(action, null), 0);
        public bool Post(Java.Lang.IRunnable runnable) => Schedule(new Pending(runnable.Run, runnable), 0);
        public bool PostDelayed(Action action, long delayMillis) => Schedule(new Pending(action, null), delayMillis);
        public bool PostDelayed(Java.Lang.IRunnable runnable, long delayMillis) => Schedule(new Pending(runnable.Run, runnable), delayMillis);

        public void RemoveCallbacks(Java.Lang.IRunnable runnable)
        {
            lock (_sync)
            {
                foreach (var pending in _pending.Where(p => ReferenceEquals(p.Runnable, runnable)).ToList())
                {
                    Cancel(pending);
                }
            }
        }

        /// <summary>
        /// The token is ignored and all pending work is cancelled, where Android removes only
        /// messages carrying that token unless it is null.
        /// </summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token)
        {
            lock (_sync)
            {
                foreach (var pending in _pending.ToList())
                {
                    Cancel(pending);
                }
            }
        }

        /// <summary>
        /// Disposing cancels all pending work, which Android's Handler does not do on dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveCallbacksAndMessages(null);
            }
        }

        private bool Schedule(Pending pending, long delayMillis)
        {
            lock (_sync)
            {
                _pending.Add(pending);
                if (delayMillis <= 0)
                {
                    Looper.Enqueue(() => Run(pending));
                }
                else
                {
                    pending.Timer = new Timer(_ => Looper.Enqueue(() => Run(pending)), null, delayMillis, Timeout.Infinite);
                }
            }

            return true;
        }

        private void Run(Pending pending)
        {
            lock (_sync)
            {
                if (!_pending.Remove(pending))
                {
                    return;
                }

                pending.Timer?.Dispose();
            }

            pending.Action();
        }

        private void Cancel(Pending pending)
        {
            _pending.Remove(pending);
            pending.Timer?.Dispose();
        }

        private sealed class Pending
        {
            public readonly Action Action;
            public readonly Java.Lang.IRunnable Runnable;
            public Timer Timer;

            public Pending(Action action, Java.Lang.IRunnable runnable)
            {
                Action = action;
                Runnable = runnable;
            }
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
        R = 30,
        S = 31
    }

    /// <summary>Device values of this host.</summary>
    public static class Build
    {
        public static readonly string Brand = "generic";
        public static readonly string Device = "generic";
        public static readonly string Manufacturer = "unknown";
        public static readonly string Model = System.Environment.MachineName;
        public static readonly string[] SupportedAbis = { AbiOf(RuntimeInformation.ProcessArchitecture) };

        public static class VERSION
        {
            /// <summary>
            /// Fixed at API 29 and release 10 on every host, where Android reports the device's own
            /// version.
            /// </summary>
            public static readonly BuildVersionCodes SdkInt = BuildVersionCodes.Q;
            public static readonly string Release = "10";
        }

        private static string AbiOf(Architecture architecture)
        {
            switch (architecture)
            {
                case Architecture.X64: return "x86_64";
                case Architecture.X86: return "x86";
                case Architecture.Arm64: return "arm64-v8a";
                case Architecture.Arm: return "armeabi-v7a";
                default: return architecture.ToString().ToLowerInvariant();
            }
        }
    }

    public static class Debug
    {
        /// <summary>There is no native heap of a Java VM here; the process's unmanaged share is not measured.</summary>
        public static long NativeHeapAllocatedSize => 0;

        public static bool IsDebuggerConnected => System.Diagnostics.Debugger.IsAttached;

        public static bool WaitingForDebugger() => false;
    }

    public static class Environment
    {
        public static Java.IO.File DataDirectory => new Java.IO.File(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
    }

    /// <summary>Space of the file system that holds the path.</summary>
    public class StatFs : Java.Lang.Object
    {
        private readonly System.IO.DriveInfo _drive;

        public StatFs(string path)
        {
            var full = System.IO.Path.GetFullPath(path);
            _drive = System.IO.DriveInfo.GetDrives()
                .Where(d => full.StartsWith(d.RootDirectory.FullName, StringComparison.Ordinal))
                .OrderByDescending(d => d.RootDirectory.FullName.Length)
                .First();
        }

        /// <summary>
        /// Always 4096, not the file system's real block size; AvailableBlocks clamps to
        /// int.MaxValue, where Android's int getter truncates the long count.
        /// </summary>
        public long BlockSizeLong => 4096;
        public long AvailableBlocksLong => _drive.AvailableFreeSpace / BlockSizeLong;
        public int BlockSize => (int)BlockSizeLong;
        public int AvailableBlocks => (int)Math.Min(int.MaxValue, AvailableBlocksLong);
    }

    [Flags]
    public enum WakeLockFlags
    {
        Partial = 1
    }

    public class PowerManager : Java.Lang.Object
    {
        public static PowerManager FromContext(Context context) => (PowerManager)context.GetSystemService(Context.PowerService);

        public bool IsInteractive => true;

        /// <summary>
        /// Flags and tag are ignored, and holding the lock changes no power state; it only counts
        /// Acquire and Release.
        /// </summary>
        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock();

        public class WakeLock : Java.Lang.Object
        {
            private int _count;

            public bool IsHeld => _count > 0;

            public void Acquire() => _count++;

            public void Release()
            {
                if (_count == 0)
                {
                    throw new Java.Lang.Throwable("WakeLock under-locked");
                }

                _count--;
            }
        }
    }
}
