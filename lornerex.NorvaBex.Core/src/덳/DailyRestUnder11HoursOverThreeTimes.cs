/*
 * Groups a list of earlier findings into one finding and grades it by the shortest rest among the
 * later ones. The constructor stores the event count, copies the events into ckx and adds the
 * count as a message parameter. It then sorts a copy by 뎳() and scans from the fourth entry on.
 */
using System;
using System.Collections.Generic;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 덳
{
    /// <summary>Odpočinek, který se nepovažuje za TOD se příliš často opakuje.</summary>
    internal class DailyRestUnder11HoursOverThreeTimes : 돖.AetrFinding
    {
        private double count;

        public override global::돛.Finding.el 돎() => global::돛.Finding.el.뎡;

        public double 돢() => count;
        public void 덷(double value) => count = value;

        public DailyRestUnder11HoursOverThreeTimes() { }
        public DailyRestUnder11HoursOverThreeTimes(DateTime start, DateTime end, 돛.GtaList events)
        {
            this.덷(start);
            this.돎(end);
            // The count includes every event, even the first three and entries of other kinds that
            // the grading ignores.
            this.덷(events.Count);
            this.ckx.AddRange(events);
            this.뎔().Add(bbLocParam.Number(this.돢()));

            List<global::돛.Finding> sorted = new(events);
            // Sorting works on a separate copy, so the order already handed to ckx stays as given.
            sorted.Sort((first, second) => first.뎳().CompareTo(second.뎳()));

            // ignore first three
            for (int i = 3; i < sorted.Count; i++)
            {
                // Only DailyRestUnder11Hours events count; other kinds are skipped without changing the minimum.
                var rest = sorted[i] as DailyRestUnder11Hours;

                // For example, sorted rests of 600, 500, 550 and 580 leave only 580 in the scan,
                // so shortestRest becomes 580 and the grade is ek.돛.
                if (rest != null)
                    shortestRest = Math.Min(shortestRest, rest.돢());
            }
        }
        /// <summary>
        /// The initializer runs before any constructor body even though it is declared after it.
        /// With three or fewer events, or after the parameterless constructor, the value stays 660
        /// and the grade is ek.돎.
        /// </summary>
        private double shortestRest = 660;

        public override bbLoc 덳() => locMessages.n_AETR_msg_DobaOdpocinkuPod11HodinMeziDvemaTODViceNez3x;

        public override global::돛.Finding.ek 돛()
        {
            // Bounds are inclusive, unlike the strict ones in DailyRestUnder11Hours.
            if (this.shortestRest >= 600)
                return global::돛.Finding.ek.돎;
            else if (this.shortestRest >= 510)
                return global::돛.Finding.ek.돛;
            else
                return global::돛.Finding.ek.돇;
        }

        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.덷;

        public override string 돇() => d.hb.돢덻();

        public override string 돖() => d.hb.뎛독();
    }
}
