/*
 * Captures a snapshot of every Java thread when an ANR is detected and formats it as text. Create
 * records the main looper thread separately, then splits the other threads into those with and
 * without stack frames, each group sorted by thread id. The text methods read these groups. The
 * model is saved to and loaded from JSON by the ANR storage, which carries the snapshot into the
 * next session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.OS;
using BB.Features.ANRs;
using BB.Utils;
using Java.Lang;
using Thread = Java.Lang.Thread;

namespace BB.XA.ANRs
{
    internal class AndroidAnrModel : AnrModel
    {
        public AndroidThreadModel MainThread { get; set; }
        public AndroidThreadModel[] ThreadsWithEmptyStackTraces { get; set; }
        public AndroidThreadModel[] ThreadsWithNonEmptyStackTraces { get; set; }

        /// <summary>
        /// The main thread comes first, then threads with frames; threads with empty stacks are
        /// left out because they have nothing to show.
        /// </summary>
        public override string GetThreadsDump()
        {
            var threadsDump = new StringBuilder();
            PopulateThreadDump(threadsDump, MainThread);
            foreach (var thread in ThreadsWithNonEmptyStackTraces)
            {
                PopulateThreadDump(threadsDump, thread);
            }
            return threadsDump.ToString();
        }

        /// <summary>
        /// Unlike the dump, this lists every thread's description, including those with empty
        /// stacks, in the order main, non-empty, empty.
        /// </summary>
        public override string GetThreadsList()
        {
            var threadsList = new StringBuilder();
            threadsList.AppendLine(MainThread.ThreadDescription);
            foreach (var thread in ThreadsWithNonEmptyStackTraces)
                threadsList.AppendLine(thread.ThreadDescription);
            foreach (var thread in ThreadsWithEmptyStackTraces)
                threadsList.AppendLine(thread.ThreadDescription);
            return threadsList.ToString();
        }

        public override string GetMainThreadStackTrace()
        {
            return MainThread.ThreadStackTrace;
        }

        public static AndroidAnrModel Create(TimeSpan timeWithoutResponse, TimeSpan loopCycleTime, int anrOrdinalNumber)
        {
            var mainThread = Looper.MainLooper.Thread;
            // The main thread's stack is taken before the all-threads snapshot, so it is the
            // capture closest to the detected stall.
            var mainThreadStackTrace = mainThread.GetStackTrace();
            
            // Copied into a Dictionary so the main thread can be removed without touching the Java
            // map.
            var allThreadsStacks = Thread.AllStackTraces
                .ToDictionary(pair => pair.Key, pair => pair.Value);
            
            // The main thread is removed so it appears only once, as MainThread.
            if (allThreadsStacks.ContainsKey(mainThread))
                allThreadsStacks.Remove(mainThread);
            var allOtherThreads = allThreadsStacks
                .SelectArray(pair => Create(pair.Key, pair.Value));

            // Ascending id order keeps output stable; ids 12, 3 and 7 are listed as 3, 7, 12.
            var threadsWithEmptyStackTraces = allOtherThreads
                .Where(t => t.IsStackTraceEmpty)
                .OrderBy(t => t.ThreadId)
                .ToArray();
            
            var threadsWithNonEmptyStackTraces = allOtherThreads
                .Where(t => !t.IsStackTraceEmpty)
                .OrderBy(t => t.ThreadId)
                .ToArray();
            
            var mainThreadModel = Create(mainThread, mainThreadStackTrace);
            
            return new AndroidAnrModel
            {
                TimeWithoutResponse = timeWithoutResponse,
                LoopCycleTime = loopCycleTime,
                MainThread = mainThreadModel,
                ThreadsWithEmptyStackTraces = threadsWithEmptyStackTraces,
                ThreadsWithNonEmptyStackTraces = threadsWithNonEmptyStackTraces,
                OccuredTime = Time.Now,
                OccuredAfterTime = Time.SinceAppStart, 
                OrdinalNumber = anrOrdinalNumber
            };
        }

        private static void PopulateThreadDump(StringBuilder threadsDump, AndroidThreadModel thread)
        {
            threadsDump.AppendLine(thread.ThreadDescription);
            threadsDump.AppendLine(thread.ThreadStackTrace);
        }

        /// <summary>
        /// Each frame goes on its own line, indented by two spaces. Zero frames give an empty
        /// string, which makes IsStackTraceEmpty true and prints "empty=True" in the description.
        /// </summary>
        private static AndroidThreadModel Create(Thread thread, StackTraceElement[] stackTraceElements)
        {
            string stackTrace;
            if (stackTraceElements.Length == 0)
            {
                stackTrace = string.Empty;
            }
            else
            {
                var builder = new StringBuilder();
                foreach (var stackTraceElement in stackTraceElements)
                    builder.AppendLine($"  {stackTraceElement}");
                stackTrace = builder.ToString();
            }

            return new AndroidThreadModel
            {
                ThreadName = thread.Name,
                ThreadId = thread.Id,
                ThreadDescription = $"thread={thread.Name}; (tid={thread.Id}; state={thread.GetState()}; priority={thread.Priority}; empty={string.IsNullOrEmpty(stackTrace)})",
                ThreadStackTrace = stackTrace
            };
        }
    }

    /// <summary>
    /// Plain holder for one thread's formatted data. IsStackTraceEmpty is derived from
    /// ThreadStackTrace, so it is true for both null and empty.
    /// </summary>
    internal class AndroidThreadModel
    {
        private string _threadName;

        public long ThreadId { get; set; }

        public string ThreadName
        {
            set => _threadName = value;
        }

        public string ThreadDescription { get; set; }
        public string ThreadStackTrace { get; set; }
        public bool IsStackTraceEmpty => string.IsNullOrEmpty(ThreadStackTrace);

        public override string ToString()
        {
            return ThreadDescription;
        }
    }
}
