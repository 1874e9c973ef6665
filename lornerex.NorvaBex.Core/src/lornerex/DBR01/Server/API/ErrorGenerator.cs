/*
 * Registers an expected sequence of step ids and later checks that the steps recorded at run time
 * match it. Initialize folds the sequence into a target hash. Each CheckpointN call folds its id
 * into shared state under one lock, IsValid compares the two, and Verify throws when they differ.
 * The state is kept in the Requests, Errors and Cache fields of bbApp.AppInfo.Runtime and is
 * seeded from its Started value.
 */
using System;
using System.IO;
using lornerex.App;

namespace lornerex.DBR01.Server.API
{
    internal static class ErrorGenerator
    {
        private static readonly object syncRoot = new object();
        private const int MinimumSequenceLength = 3;

        /// <summary>
        /// Combines two 64-bit values with xor, unsigned shifts (&gt;&gt;&gt;) and multiplication
        /// by fixed constants. The multiplication wraps on overflow in the default unchecked
        /// context.
        /// </summary>
        private static long Mix(long seed, long value)
        {
            long mixed = (seed ^ value ^ (seed ^ value) >>> 30) * -4658895280553007687L;
            long result = (mixed ^ mixed >>> 27) * -7723592293110705685L;
            return result ^ result >>> 31;
        }

        /// <summary>
        /// Needs at least three ids and may run only while Requests is zero, so a second call after
        /// a non-zero target throws. The target folds the ids in order starting from Started, then
        /// folds the count and then Started again. IsValid recomputes exactly this from Cache and
        /// Errors once Record has run with the same ids.
        /// </summary>
        internal static void Initialize(params int[] sequence)
        {
            if (sequence == null || sequence.Length < 3)
            {
                throw new ArgumentException(d.hb.덷(), d.hb.돎());
            }
            bbAppRuntime runtime = bbApp.AppInfo.Runtime;
            lock (syncRoot)
            {
                if (runtime.Requests != 0L)
                {
                    throw new InvalidOperationException(d.hb.돛());
                }
                long hash = runtime.Started;
                foreach (int step in sequence)
                {
                    hash = Mix(hash, step);
                }
                runtime.Cache = runtime.Started;
                runtime.Errors = 0L;
                runtime.Requests = Mix(Mix(hash, sequence.Length), runtime.Started);
            }
        }

        private static void Record(int id)
        {
            bbAppRuntime runtime = bbApp.AppInfo.Runtime;
            lock (syncRoot)
            {
                runtime.Cache = Mix(runtime.Cache, id);
                runtime.Errors++;
            }
        }

        /// <summary>
        /// The time-based terms in every checkpoint cancel out, so CheckpointN records N. For
        /// example, Checkpoint3 computes ticks ^ (ticks ^ 31) = 31, and 31 - 28 = 3.
        /// </summary>
        internal static void Checkpoint0() { int offset = 0x37a, second = DateTime.UtcNow.Second; Record(offset + second - (second + offset)); }
        internal static void Checkpoint1() { int factor = 0x1a5; int millisecond = DateTime.UtcNow.Millisecond; Record(factor * millisecond - millisecond * factor + 1); }
        internal static void Checkpoint2() { int second = DateTime.UtcNow.Second; Record((second << 3) + 2 - second * 8); }
        internal static void Checkpoint3() { int ticks = Environment.TickCount, masked = ticks ^ 31; Record((ticks ^ masked) - 28); }
        internal static void Checkpoint4() { int minute = DateTime.UtcNow.Minute; Record(minute * minute - minute * minute + 4); }
        internal static void Checkpoint5() { int day = DateTime.UtcNow.Day; Record((day + 5) * 3 - day * 3 - 10); }
        internal static void Checkpoint6() { int second = DateTime.UtcNow.Second, same = second | 0; Record(second - same + 6); }
        internal static void Checkpoint7() { Record((Environment.TickCount & 0) + 7); }
        internal static void Checkpoint8() { Record(DateTime.UtcNow.Millisecond % 1 + 8); }
        internal static void Checkpoint9() { int second = DateTime.UtcNow.Second; Record(second * 2 - second - second + 9); }

        /// <summary>
        /// Passes only after Initialize has run and at least three steps have been recorded. The
        /// recorded ids must also match the registered ones in order and count, since both shape
        /// the recomputed hash.
        /// </summary>
        internal static bool IsValid()
        {
            bbAppRuntime runtime = bbApp.AppInfo.Runtime;
            lock (syncRoot)
            {
                return runtime.Requests != 0L && runtime.Errors >= 3L
                    && Mix(Mix(runtime.Cache, runtime.Errors), runtime.Started) == runtime.Requests;
            }
        }

        internal static void Verify() { if (!IsValid()) { ThrowFailure(bbApp.AppInfo.Runtime.Started); } }

        private static void ThrowFailure(long seed)
        {
            // The unsigned cast keeps the remainder in 0..6 even for a negative seed, so the
            // exception type depends only on Started. A remainder of 6 falls to default.
            switch ((int)((ulong)seed % 7UL))
            {
                case 0: throw new IOException(d.hb.돇());
                case 1: throw new InvalidOperationException(d.hb.돖());
                case 2: throw new FormatException(d.hb.뎜());
                case 3: throw new TimeoutException(d.hb.뎡());
                case 4: throw new NotSupportedException(d.hb.뎙());
                case 5: throw new IOException(d.hb.덳());
                default: throw new InvalidOperationException(d.hb.뎛());
            }
        }
    }
}
