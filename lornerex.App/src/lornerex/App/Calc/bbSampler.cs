/*
 * Keeps a thinned-out history of timed values in a fixed ring buffer and returns the stored sample
 * closest to a requested time. Add accepts a value only once more than tickDelta ticks have passed
 * since the last accepted one. It writes the value to the next slot, overwriting the oldest when
 * the buffer is full. Clear empties the history so that the next Add starts again at slot 0.
 */
using System;

namespace lornerex.App.Calc
{
    public class bbSampler<T>
    {
        public struct Sample
        {
            public long tickTime;
            public T value;
            public override string ToString()
            {
                return "time:" + tickTime.ToString() + " -> " + value;
            }
        }


        private readonly Sample[] buffer;
        private readonly int history;
        private readonly int tickDelta;
        private int buffpos;
        private long tickTimeNext = -1;


        /// <summary>
        /// Values stay in their slots, but GetHistorySample ignores them once their time is -1.
        /// </summary>
        public void Clear()
        {
            for (int f = 0; f < history; f++)
            {
                buffer[f].tickTime = -1;
            }
            tickTimeNext = -1;
            buffpos = 0;
        }

        public bbSampler(int tickDelta, int history)
        {
            this.tickDelta = tickDelta;
            this.history = history;

            buffer = new Sample[history];
        }

        /// <summary>
        /// With tickDelta 10, an Add at 100 is stored and sets the next threshold to 110. Adds at
        /// 105 and 110 are dropped, and one at 111 goes to the next slot and moves the threshold to
        /// 121. history must be at least 1 because the first Add writes slot 0.
        /// </summary>
        public void Add(long tickTime, T value)
        {
            if (tickTimeNext == -1)
            {
                buffpos = 0;
                buffer[buffpos].tickTime = tickTime;
                buffer[buffpos].value = value;
                tickTimeNext = tickTime + tickDelta;

                return;
            }

            if (tickTime > tickTimeNext)
            {
                buffpos++;
                buffpos %= history;

                buffer[buffpos].tickTime = tickTime;
                buffer[buffpos].value = value;
                tickTimeNext = tickTime + tickDelta;

                return;
            }

            return;
        }


        /// <summary>
        /// Slots with a tick time of 0 or below are skipped. This hides slots never written (0
        /// after construction, -1 after Clear), but also real samples at such times. On a tie the
        /// earlier slot wins, and with no usable slot the result has tickTime -1.
        /// </summary>
        public Sample GetHistorySample(long tickTime)
        {
            Sample ret = new Sample() { tickTime = -1};
            long absolute_min = long.MaxValue;

            foreach (Sample spl in buffer)
            {
                if (spl.tickTime > 0)
                {
                    long abs = Math.Abs(tickTime - spl.tickTime);
                    if (abs < absolute_min)
                    {
                        ret = spl;
                        absolute_min = abs;
                    }
                }
            }

            return ret;
        }
    }
}
