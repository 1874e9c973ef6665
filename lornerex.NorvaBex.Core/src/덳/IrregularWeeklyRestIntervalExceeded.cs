/*
 * Records an interval and grades how far it runs past a fixed 17280-minute base. The constructor
 * stores the interval, passes only start and end to base-class overloads, and adds the interval,
 * formatted as days, hours and minutes, as a message parameter.
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 덳
{
    /// <summary>Předchozí TOD - poslední předchozí TOD, resp. před více jak 2- týdenním odpočinkem se na rozdíl od PDO48 nepočítá se jako TOD (odpočinek <= 168 hodin).</summary>
    internal class IrregularWeeklyRestIntervalExceeded : 돖.AetrFinding
    {
        private double interval;

        public override global::돛.Finding.el 돎() => global::돛.Finding.el.뎙;

        public double 돢() => interval;
        public void 덷(double value) => interval = value;

        public IrregularWeeklyRestIntervalExceeded() { }
        public IrregularWeeklyRestIntervalExceeded(DateTime start, DateTime end, double restInterval)
        {
            this.덷(start);
            this.돎(end);
            // The interval is written to the field directly, which matches the setter. No limit
            // pair is passed to the base class here.
            interval = restInterval;

            this.뎔().Add(bbLocParam.MinToDHM(restInterval));
        }

        public override bbLoc 덳() => locMessages.n_AETR_msg_PrekrocenaDobaMeziTODnepravidelna;

        public override global::돛.Finding.ek 돛()
        {
            // 2880 * 6 is 17280. An interval of 17400 leaves 120 and gives ek.돎, 17700 leaves 420
            // and gives ek.돛, and 18000 leaves 720 and gives ek.돇. Anything below 17280 gives a
            // negative excess and ek.돎.
            double excess = this.돢() - (2880 * 6);
            if (excess < 180)
                return global::돛.Finding.ek.돎;
            else if (excess < 720)
                return global::돛.Finding.ek.돛;
            else
                return global::돛.Finding.ek.돇;
        }

        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.덷;

        public override string 돇() => d.hb.돢덻();

        public override string 돖() => d.hb.돢뎢();

        public override string 뎜() => d.hb.돀뎜();
    }
}
