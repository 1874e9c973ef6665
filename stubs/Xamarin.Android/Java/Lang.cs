// Stand-in for the Xamarin.Android binding of java.lang (objects, strings, threads, runtime, exceptions): no Java VM behind it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject
    {
        private static long _nextHandle;

        public Object()
        {
            Handle = new IntPtr(Interlocked.Increment(ref _nextHandle));
        }

        /// <summary>
        /// transfer is ignored in this stub, and a zero handle gets a fresh counter value;
        /// Xamarin.Android uses transfer to decide how the JNI reference is kept or released.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle == IntPtr.Zero ? new IntPtr(Interlocked.Increment(ref _nextHandle)) : handle;
        }

        public IntPtr Handle { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            Handle = IntPtr.Zero;
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public sealed class String : Object
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value;
        }

        public override string ToString() => _value;
    }

    public interface IRunnable : IJavaObject
    {
        void Run();
    }

    public class Runnable : Object, IRunnable
    {
        private readonly Action _action;

        public Runnable(Action action)
        {
            _action = action;
        }

        public void Run() => _action();
    }

    public sealed class StackTraceElement : Object
    {
        private readonly string _text;

        internal StackTraceElement(string text)
        {
            _text = text;
        }

        public override string ToString() => _text;
    }

    /// <summary>A java.lang.Thread over a managed thread; Run is what the thread executes.</summary>
    public class Thread : Object, IRunnable
    {
        private static readonly object Sync = new object();
        private static readonly List<Thread> Live = new List<Thread>();
        private static long _nextId;
        [ThreadStatic] private static Thread _current;

        private readonly IRunnable _target;
        private System.Threading.Thread _thread;
        private volatile bool _interrupted;

        public Thread() : this((IRunnable)null)
        {
        }

        public Thread(IRunnable target)
        {
            _target = target;
            Id = Interlocked.Increment(ref _nextId);
            Name = "Thread-" + Id;
            Priority = 5;
        }

        private Thread(System.Threading.Thread thread)
        {
            _thread = thread;
            Id = Interlocked.Increment(ref _nextId);
            Name = thread.Name ?? "Thread-" + Id;
            Priority = 5;
        }

        public string Name { get; set; }
        /// <summary>
        /// Setting Daemon after Start has no effect here, while Java's setDaemon throws
        /// IllegalThreadStateException once the thread is alive.
        /// </summary>
        public bool Daemon { get; set; }
        public long Id { get; }
        public int Priority { get; set; }
        public bool IsInterrupted => _interrupted;

        public static Thread CurrentThread()
        {
            return _current ??= Register(new Thread(System.Threading.Thread.CurrentThread));
        }

        /// <summary>
        /// Lists only threads started through Start or seen by CurrentThread, and every entry but
        /// the caller's has an empty stack; Java lists all live threads with their frames.
        /// </summary>
        public static IDictionary<Thread, StackTraceElement[]> AllStackTraces
        {
            get
            {
                lock (Sync)
                {
                    return Live.ToDictionary(t => t, t => t.GetStackTrace());
                }
            }
        }

        public static void Sleep(long millis)
        {
            var current = CurrentThread();
            try
            {
                System.Threading.Thread.Sleep(TimeSpan.FromMilliseconds(millis));
            }
            catch (ThreadInterruptedException)
            {
                current._interrupted = false;
                throw new InterruptedException();
            }
        }

        public virtual void Run()
        {
            _target?.Run();
        }

        public void Start()
        {
            if (_thread != null)
            {
                throw new IllegalThreadStateException();
            }

            _thread = new System.Threading.Thread(() =>
            {
                _current = this;
                try
                {
                    Run();
                }
                finally
                {
                    lock (Sync)
                    {
                        Live.Remove(this);
                    }
                }
            }) { Name = Name, IsBackground = Daemon };
            Register(this);
            _thread.Start();
        }

        public void Interrupt()
        {
            _interrupted = true;
            _thread?.Interrupt();
        }

        public void Join() => _thread?.Join();

        public StackTraceElement[] GetStackTrace()
        {
            // A managed thread cannot read another thread's stack; only the calling thread has frames.
            if (_thread != System.Threading.Thread.CurrentThread)
            {
                return new StackTraceElement[0];
            }

            return new System.Diagnostics.StackTrace(1).GetFrames()
                .Select(f => new StackTraceElement(f.GetMethod()?.DeclaringType + "." + f.GetMethod()?.Name))
                .ToArray();
        }

        /// <summary>
        /// Gives only NEW, RUNNABLE or TERMINATED, as strings; Java returns a Thread.State and also
        /// reports BLOCKED, WAITING and TIMED_WAITING.
        /// </summary>
        public string GetState()
        {
            if (_thread == null) return "NEW";
            return _thread.IsAlive ? "RUNNABLE" : "TERMINATED";
        }

        private static Thread Register(Thread thread)
        {
            lock (Sync)
            {
                Live.Add(thread);
            }

            return thread;
        }
    }

    public sealed class Runtime : Object
    {
        private static readonly Runtime Instance = new Runtime();

        public static Runtime GetRuntime() => Instance;

        public long TotalMemory() => GC.GetGCMemoryInfo().TotalCommittedBytes;

        public long FreeMemory() => Math.Max(0, TotalMemory() - GC.GetTotalMemory(false));
    }

    public static class JavaSystem
    {
        /// <summary>Loads lib{name}.so from the program's folder, as System.loadLibrary loads from the app's library path.</summary>
        public static void LoadLibrary(string libName)
        {
            var path = System.IO.Path.Combine(AppContext.BaseDirectory, "lib" + libName + ".so");
            if (!System.Runtime.InteropServices.NativeLibrary.TryLoad(path, out _))
            {
                throw new UnsatisfiedLinkError("Couldn't find \"lib" + libName + ".so\"");
            }
        }

        public static string GetProperty(string key)
        {
            // Only these three keys answer; every other key gives null here, where Android also
            // supplies values such as java.vm.version.
            switch (key)
            {
                case "os.name": return System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Linux) ? "Linux" : System.Runtime.InteropServices.RuntimeInformation.OSDescription;
                case "os.version": return System.Environment.OSVersion.Version.ToString();
                case "line.separator": return System.Environment.NewLine;
                default: return null;
            }
        }
    }

    public class Throwable : System.Exception
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }

        public Throwable(string message, System.Exception cause) : base(message, cause)
        {
        }
    }

    public class InterruptedException : Throwable
    {
    }

    public class SecurityException : Throwable
    {
        public SecurityException(string message) : base(message)
        {
        }
    }

    public class IllegalThreadStateException : Throwable
    {
    }

    public class UnsatisfiedLinkError : Throwable
    {
        public UnsatisfiedLinkError(string message) : base(message)
        {
        }
    }
}
