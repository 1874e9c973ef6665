/*
 * Finding for a span with no weekly rest located. It stores nothing beyond the span and adds no
 * message parameter, and 돛 computes 덹() minus 뎳() on each call.
 */
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;
using Norm561;
using 돛;
using System;
using System.Runtime.CompilerServices;
using hb = d.hb;

namespace Norm561Findings
{
    internal class WeeklyRestNotFound : Finding2017
    {
        [SpecialName]
        public override el 돎()
        {
            return el.뎙;
        }

        public WeeklyRestNotFound() { }

        public WeeklyRestNotFound(DateTime start, DateTime end) {
            this.덷(start);
            this.돎(end);
        }

        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_msg_NenalezenTydenniOdpocinek;
        }

        /// <summary>
        /// These are the same bands as InsufficientWeeklyRest24, applied to the computed
        /// difference: under 1200 minutes (20 h) gives ek.돇, under 1320 (22 h) ek.돛, else ek.돎.
        /// E.g. 21 h is 1260 minutes and yields ek.돛.
        /// </summary>
        [SpecialName]
        public override ek 돛()
        {
            double num = (this.덹() - base.뎳()).TotalMinutes;
            if (num < 1200.0)
            {
                return ek.돇;
            }
            if (num < 1320.0)
            {
                return ek.돛;
            }
            return ek.돎;
        }

        [SpecialName]
        public override ej 덷()
        {
            return ej.덷;
        }

        [SpecialName]
        public override string 돇()
        {
            return hb.돢덻();
        }

        [SpecialName]
        public override string 돖()
        {
            return hb.돢뎢();
        }
    }
}
