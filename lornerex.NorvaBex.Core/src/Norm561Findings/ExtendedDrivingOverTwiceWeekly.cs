/*
 * Summarizes a span in which extended driving recurred, built from the list of contributing
 * findings. Their count becomes Occurrences and the numeric message parameter, and the findings
 * themselves are appended to ckx. Ranking is fixed at ek.돛 and ej.돎 regardless of the count.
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
    internal class ExtendedDrivingOverTwiceWeekly : Finding2017
    {
        private double occurrences;

        [SpecialName]
        public override el 돎()
        {
            return el.돎;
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

        public ExtendedDrivingOverTwiceWeekly() { }

        /// <summary>
        /// findings.Count is read before ckx.AddRange, so a null list throws NullReferenceException
        /// there; an empty list yields 0 occurrences and a parameter of 0.
        /// </summary>
        public ExtendedDrivingOverTwiceWeekly(DateTime start, DateTime end, List<Finding> findings) {
            base.덷(start);
            this.돎(end);
            this.SetOccurrences((double)findings.Count);
            ckx.AddRange((IEnumerable<Finding>)findings);
            this.뎔().Add(bbLocParam.Number(this.Occurrences(), (string)null));
        }

        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_msg_ProdlouzenaDobaRizeniViceNez2xVTydnu;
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
            return hb.돢뎢();
        }

        [SpecialName]
        public override string 돖()
        {
            return hb.돎뎯();
        }
    }
}
