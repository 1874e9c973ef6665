/*
 * Describes one ANR: the timing data and client log are plain settable values, and subclasses
 * supply the thread dump, the thread list and the main-thread stack.
 */
using System;
using BB.Features.ANRs.Settings;

namespace BB.Features.ANRs
{
    public abstract class AnrModel
    {
        public TimeSpan TimeWithoutResponse { get; set; }

        public TimeSpan LoopCycleTime { get; set; }

        public DateTime OccuredTime { get; set; }

        public TimeSpan OccuredAfterTime { get; set; }

        public int OrdinalNumber { get; set; }

        public string ClientLog { get; set; }

        public string GetId()
        {
            // The ticks become a decimal string, so a time of 638000000000000000 ticks gives
            // "638000000000000000"; two ANRs at the same instant share an id.
            return OccuredTime.Ticks.ToString();
        }

        public abstract string GetThreadsDump();

        public abstract string GetThreadsList();

        public abstract string GetMainThreadStackTrace();
    }
}
