/*
 * Summarizes a span in which reduced daily rests recurred, built from the contributing findings.
 * Their count is stored in Occurrences, the findings go into ckx, and the count becomes the
 * numeric message parameter. It is ranked ek.돛 and ej.돎 whatever the count, and it is the only
 * finding here whose 돎 returns el.뎡.
 */
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;
using Norm561;
using 돛;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using hb = d.hb;

namespace Norm561Findings
{
    internal class ReducedDailyRestOverThreeTimes : Finding2017
    {
        private double occurrences;

        [SpecialName]
        public override el 돎()
        {
            return el.뎡;
        }

        [SpecialName]
        public double Occurrences()
        {
            return occurrences;
        }

        [SpecialName]
        public void SetOccurrences(double value)
        {
            occurrences = value;
        }

        public ReducedDailyRestOverThreeTimes() { }

        /// <summary>
        /// A null list throws at findings.Count, and an empty one gives 0 occurrences. The
        /// parameter reads Count directly rather than Occurrences(), so the two match only as
        /// constructed.
        /// </summary>
        public ReducedDailyRestOverThreeTimes(DateTime start, DateTime end, List<Finding> findings) {
            base.덷(start);
            this.돎(end);
            this.SetOccurrences((double)findings.Count);
            ckx.AddRange((IEnumerable<Finding>)findings);
            this.뎔().Add(bbLocParam.Number((double)findings.Count, (string)null));
        }

        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_msg_DobaOdpocinkuPod11HodinMeziDvemaTODViceNez3x;
        }

        [SpecialName]
        public override ek 돛()
        {
            return ek.돛;
        }

        [SpecialName]
        public override ej 덷()
        {
            return ej.돎;
        }

        [SpecialName]
        public override string 돇()
        {
            return hb.돢덻();
        }

        [SpecialName]
        public override string 돖()
        {
            return hb.돢뎉();
        }
    }
}
