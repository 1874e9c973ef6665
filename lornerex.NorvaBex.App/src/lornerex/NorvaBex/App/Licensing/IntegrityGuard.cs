/*
 * Checks that a set of numbered checkpoints ran in an expected order, keeping all state in
 * bbApp.AppInfo.Runtime under one lock. Arm folds an expected step sequence into a target value
 * stored in Requests and resets Cache and Errors. Each Checkpoint call folds its step number into
 * Cache and increments Errors. IsValid recomputes the target from Cache and Errors and compares
 * the two. Arm must run before any checkpoint, and Verify throws when the recorded steps do not
 * match.
 */
using System;
using lornerex.App;

namespace lornerex.NorvaBex.App.Licensing
{
    internal static class IntegrityGuard
    {
        private static readonly object SyncRoot = new object();

        private const int MinimumSequenceLength = 3;

        /// <summary>
        /// Combines the values with xor-shifts and two multiplications, so a change in any value or
        /// in its position in the sequence changes the result; &gt;&gt;&gt; is the unsigned shift.
        /// </summary>
        private static long Mix(long state, long value)
        {
            long mixed = (state ^ value ^ (state ^ value) >>> 30) * -4658895280553007687L;
            long result = (mixed ^ mixed >>> 27) * -7723592293110705685L;
            return result ^ (result >>> 31);
        }

        internal static void Arm(params int[] sequence)
        {
            // At least three steps are required, the same minimum that IsValid checks against
            // Errors.
            if (sequence == null || sequence.Length < MinimumSequenceLength)
            {
                throw new ArgumentException(a.nj.쯒(), a.nj.쯚());
            }

            var runtime = bbApp.AppInfo.Runtime;
            lock (SyncRoot)
            {
                // A nonzero Requests means the guard is already armed, so a second call throws.
                if (runtime.Requests != 0L)
                {
                    throw new InvalidOperationException(a.nj.쮉());
                }
                var value = runtime.Started;
                foreach (var item in sequence)
                {
                    value = Mix(value, item);
                }
                runtime.Cache = runtime.Started;
                runtime.Errors = 0;
                // Both the sequence length and Started go into the target. Recording the right
                // steps too few or too many times changes Errors and fails the comparison.
                runtime.Requests = Mix(Mix(value, sequence.Length), runtime.Started);
            }
        }

        private static void Record(int step)
        {
            var runtime = bbApp.AppInfo.Runtime;
            lock (SyncRoot)
            {
                runtime.Cache = Mix(runtime.Cache, step);
                runtime.Errors++;
            }
        }

        /// <summary>
        /// The time-based terms cancel out, so each CheckpointN records exactly N. For example,
        /// Checkpoint3 gives (tick ^ (tick ^ 31)) - 28 = 31 - 28 = 3, and Checkpoint5 gives 15 - 10
        /// = 5.
        /// </summary>
        internal static void Checkpoint0()
        {
            int offset = 890;
            int s = DateTime.UtcNow.Second;
            Record(offset + s - (s + offset));
        }

        internal static void Checkpoint1()
        {
            int factor = 421;
            int ms = DateTime.UtcNow.Millisecond;
            Record(factor * ms - ms * factor + 1);
        }

        internal static void Checkpoint2()
        {
            int s = DateTime.UtcNow.Second;
            Record((s << 3) + 2 - (s * 8));
        }

        internal static void Checkpoint3()
        {
            int tick = Environment.TickCount;
            int mask = tick ^ 31;
            Record((tick ^ mask) - 28);
        }

        internal static void Checkpoint4()
        {
            int minute = DateTime.UtcNow.Minute;
            Record((minute * minute) - (minute * minute) + 4);
        }

        internal static void Checkpoint5()
        {
            int d = DateTime.UtcNow.Day;
            Record((d + 5) * 3 - (d * 3) - 10);
        }

        internal static void Checkpoint6()
        {
            int s = DateTime.UtcNow.Second;
            int same = s | 0;
            Record(s - same + 6);
        }

        internal static void Checkpoint7()
        {
            Record((Environment.TickCount & 0) + 7);
        }

        internal static void Checkpoint8()
        {
            int ms = DateTime.UtcNow.Millisecond;
            Record(ms % 1 + 8);
        }

        internal static void Checkpoint9()
        {
            int s = DateTime.UtcNow.Second;
            Record((s * 2) - s - s + 9);
        }

        internal static bool IsValid()
        {
            var runtime = bbApp.AppInfo.Runtime;
            lock (SyncRoot)
            {
                // Valid only when the guard is armed, at least three steps were recorded, and
                // Cache after the same final mixing equals Requests. Arm(2, 5, 7) is satisfied by
                // calling Checkpoint2, Checkpoint5 and Checkpoint7 in that order.
                return runtime.Requests != 0L && runtime.Errors >= MinimumSequenceLength && Mix(Mix(runtime.Cache, runtime.Errors), runtime.Started) == runtime.Requests;
            }
        }

        internal static void Verify()
        {
            if (!IsValid())
            {
                Fail(bbApp.AppInfo.Runtime.Started);
            }
        }

        private static void Fail(long actual)
        {
            // The exception type depends on Started modulo 7, read as unsigned. It is fixed for
            // any one value of Started.
            switch ((int)((ulong)actual % 7UL))
            {
                case 0: throw new System.IO.IOException(a.nj.쯪());
                case 1: throw new InvalidOperationException(a.nj.쮜());
                case 2: throw new FormatException(a.nj.쯛());
                case 3: throw new TimeoutException(a.nj.찀());
                case 4: throw new NotSupportedException(a.nj.쮹());
                case 5: throw new System.IO.IOException(a.nj.쮩());
                default: throw new InvalidOperationException(a.nj.쮢());
            }
        }
    }
}
