/*
 * Span-only international finding with constant results: ek.돎, ej.돛, and hb.돀뎜 for 뎜. It shares
 * its message key with InternationalShiftMarkingInPeriod, which returns ej.돎 and el.뎙 instead, so
 * 덳 alone cannot tell the two apart.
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
    internal class InternationalWrongShiftMarking : Finding2017
    {
        public InternationalWrongShiftMarking() { }

        /// <summary>
        /// Only the span is stored.
        /// </summary>
        public InternationalWrongShiftMarking(DateTime start, DateTime end) {
            this.덷(start);
            this.돎(end);
        }

        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_msg_MezinarodniDopravaChybneZnaceniSmen;
        }

        [SpecialName]
        public override ek 돛()
        {
            return ek.돎;
        }

        [SpecialName]
        public override ej 덷()
        {
            return ej.돛;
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

        [SpecialName]
        public override string 뎜()
        {
            return hb.돀뎜();
        }
    }
}
