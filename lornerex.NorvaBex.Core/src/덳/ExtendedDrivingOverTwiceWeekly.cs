/*
 * Groups a list of earlier findings into one finding and grades it by the longest driving duration
 * among the later ones. The constructor stores the count, copies the events into ckx and adds the
 * count as a message parameter. It then sorts a copy by 뎳() and takes the maximum duration of
 * ExtendedDailyDrivingOver9Hours entries from the third entry on.
 */
using System;
using System.Collections.Generic;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 덳
{
    /// <summary>Řízení s odchylkami, které se nepočítá jako TOD se příliš často opakuje.</summary>
    internal class ExtendedDrivingOverTwiceWeekly : 돖.AetrFinding
    {
        private double count;

        public override global::돛.Finding.el 돎() => global::돛.Finding.el.돎;

        public double 돢() => count;
        public void 덷(double value) => count = value;

        public ExtendedDrivingOverTwiceWeekly() { }
        public ExtendedDrivingOverTwiceWeekly(DateTime start, DateTime end, 돛.GtaList events)
        {
            this.덷(start);
            this.돎(end);
            // Every event counts here, including the two skipped below and entries of other kinds.
            this.덷(events.Count);
            this.ckx.AddRange(events);
            this.뎔().Add(bbLocParam.Number(this.돢()));

            List<global::돛.Finding> sorted = new(events);
            // The sort runs on a copy, so ckx keeps the order in which the events were given.
            sorted.Sort((first, second) => first.뎳().CompareTo(second.뎳()));

            // ignore first two
            for (int i = 2; i < sorted.Count; i++)
            {
                // Only ExtendedDailyDrivingOver9Hours events count toward the longest driving.
                var driving = sorted[i] as ExtendedDailyDrivingOver9Hours;

                // For example, sorted durations of 620, 700 and 610 skip the first two and keep
                // 610, so the grade is ek.돛.
                if (driving != null)
                    longestDriving = Math.Max(longestDriving, driving.돢());
            }
        }
        /// <summary>
        /// This starts at zero. With two or fewer events, or no matching entry past the second, the
        /// grade is ek.돎.
        /// </summary>
        private double longestDriving;

        public override bbLoc 덳() => locMessages.n_AETR_msg_ProdlouzenaDobaRizeniViceNez2xVTydnu;

        public override global::돛.Finding.ek 돛()
        {
            // Same 600 and 660 steps as ExtendedDailyDrivingOver9Hours itself.
            if (this.longestDriving < 600)
                return global::돛.Finding.ek.돎;
            else if (this.longestDriving < 660)
                return global::돛.Finding.ek.돛;
            else
                return global::돛.Finding.ek.돇;
        }
        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.덷;

        public override string 돇() => d.hb.돢뎢();

        public override string 돖() => d.hb.돎뎯();
    }
}
