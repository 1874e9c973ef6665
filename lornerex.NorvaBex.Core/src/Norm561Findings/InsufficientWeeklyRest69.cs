/*
 * Flags an insufficient weekly rest without storing any minutes. It keeps only the span and adds
 * nothing to 뎔(), and 돛 derives its length from the inherited 덹() and 뎳() values each time it
 * runs.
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
    internal class InsufficientWeeklyRest69 : Finding2017
    {
        [SpecialName]
        public override el 돎()
        {
            return el.뎙;
        }

        public InsufficientWeeklyRest69() { }

        public InsufficientWeeklyRest69(DateTime start, DateTime end) {
            this.덷(start);
            this.돎(end);
        }

        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_msg_NedostatecnaDobaTOD69;
        }

        /// <summary>
        /// Tiers on 덹() minus 뎳() in minutes: under 3900 (65 h) gives ek.돇, under 4020 (67 h) ek.돛,
        /// else ek.돎; e.g. a 66 h difference is 3960 and yields ek.돛.
        /// </summary>
        [SpecialName]
        public override ek 돛()
        {
            double num = (this.덹() - base.뎳()).TotalMinutes;
            if (num < 3900.0)
            {
                return ek.돇;
            }
            if (num < 4020.0)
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
