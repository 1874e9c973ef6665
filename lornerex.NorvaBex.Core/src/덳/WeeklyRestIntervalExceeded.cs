/*
 * Records an interval and grades how far it runs past 8640 minutes. The constructor stores one
 * interval and adds it and a second interval as message parameters, formatted as days, hours and
 * minutes. Only the first interval is kept and used by 돛().
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 덳
{
    /// <summary>Překročena povolená doba mezi TOD - dva posunuté TOD <= 168 hodin (víkendový odpočinek).</summary>
    internal class WeeklyRestIntervalExceeded : 돖.AetrFinding
    {
        private double interval;

        public override global::돛.Finding.el 돎() => global::돛.Finding.el.뎙;

        public double 돢() => interval;
        public void 덷(double value) => interval = value;

        public WeeklyRestIntervalExceeded() { }
        public WeeklyRestIntervalExceeded(DateTime start, DateTime end, double restInterval, double otherInterval)
        {
            this.덷(start);
            this.돎(end);
            // The interval is written to the field directly, matching the setter; no limit pair is
            // passed to the base class.
            interval = restInterval;

            this.뎔().Add(bbLocParam.MinToDHM(restInterval));
            // The second interval only appears in the message and is not stored.
            this.뎔().Add(bbLocParam.MinToDHM(otherInterval));
        }

        public override bbLoc 덳() => locMessages.n_AETR_msg_PrekrocenaDobaMeziTOD;

        public override global::돛.Finding.ek 돛()
        {
            // For example, 8800 leaves 160 and gives ek.돎, 9000 leaves 360 and gives ek.돛, and
            // 9400 leaves 760 and gives ek.돇. An interval below 8640 gives a negative excess and
            // ek.돎.
            double excess = this.돢() - 8640;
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

        public override string 뎜() => d.hb.뎓덷();
    }
}
