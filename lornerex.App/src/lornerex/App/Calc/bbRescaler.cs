/*
 * Maps numbers linearly from an input range to an output range, with DateTime variants that use
 * the tick count as a double. Calibrate stores both ranges and the factor koef, output size
 * divided by input size; Transform applies that map and Reverse inverts it. Before any Calibrate,
 * and after one with a zero-sized range, the map is the identity from 0..100 to 0..100.
 */
using System;

namespace lornerex.App.Calc
{
    // трансформирует число double из одного диапазона в другой
    public class bbRescaler
    {
        private double iStart = 0;
        private double iEnd = 100;
        private double oStart = 0;
        private double oEnd = 100;

        private double koef = 1;

        private void Reset()
        {

            iStart = 0;
            iEnd = 100;
            oStart = 0;
            oEnd = 100;

            koef = 1;
        }

        public double InputStart
        {
            get { return this.iStart; }
        }
        public DateTime InputStartTime
        {
            get { return new DateTime(Convert.ToInt64(iStart)); }
        }

        public double InputEnd
        {
            get { return this.iEnd; }
        }
        public DateTime InputEndTime
        {
            get { return new DateTime(Convert.ToInt64(iEnd)); }
        }

        public double OutputStart
        {
            get { return this.oStart; }
        }

        public double OutputEnd
        {
            get { return this.oEnd; }
        }

        /// <summary>
        /// Input 0..10 and output 100..200 give koef 10, so Transform(5) is 150 and Reverse(150) is
        /// 5. Reversed ranges are allowed and give a negative koef.
        /// </summary>
        public void Calibrate(double inputStart, double inputEnd, double outStart, double outEnd)
        {
            iStart = inputStart;
            iEnd = inputEnd;
            oStart = outStart;
            oEnd = outEnd;

            double iSize = iEnd - iStart;
            double oSize = oEnd - oStart;

            // A zero-sized range would make koef zero or infinite, so the given bounds are
            // discarded and the properties report the defaults again.
            if (iSize == 0 || oSize == 0)
            {
                Reset();
                return;
            }
            koef = (oSize / iSize);
        }

        /// <summary>
        /// Ticks converted to double are rounded to the nearest representable value; for tick
        /// counts between 2^59 and 2^60 that step is 128 ticks.
        /// </summary>
        public void Calibrate(DateTime inputStart, DateTime inputEnd, double outStart, double outEnd)
        {
            Calibrate(Convert.ToDouble(inputStart.Ticks), Convert.ToDouble(inputEnd.Ticks), outStart, outEnd);
        }



        public double Transform(double i)
        {
            return (i - iStart) * koef + oStart;

        }

        public double TransformTime(DateTime i)
        {
            return Transform(Convert.ToDouble(i.Ticks));
        }

        /// <summary>
        /// Equals the tick difference (end minus begin) times koef; oStart cancels out.
        /// </summary>
        public double TransformSize(DateTime begin, DateTime end)
        {
            return TransformTime(end) - TransformTime(begin);
        }

        public double Reverse(double o)
        {
            return (o - oStart) / koef + iStart;

        }

        /// <summary>
        /// If the reversed value lies outside the DateTime tick range, the conversion throws and
        /// DateTime.MinValue is returned instead.
        /// </summary>
        public DateTime ReverseToTime(double o)
        {
            try
            {
                return new DateTime(Convert.ToInt64(Reverse(o)));
            }
            catch
            {
                return DateTime.MinValue;
            }
        }
    }
}
