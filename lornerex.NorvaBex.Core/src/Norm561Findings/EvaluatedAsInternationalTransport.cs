/*
 * Span-only finding for evaluation in international-transport mode, with constant results: ek.돎,
 * ej.돛, hb.돢덻 and hb.돢뎢 for 돇 and 돖, and, like the other International classes here, hb.돀뎜 for 뎜.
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
    internal class EvaluatedAsInternationalTransport : Finding2017
    {
        public EvaluatedAsInternationalTransport() { }

        /// <summary>
        /// Only the span is set; nothing is added to 뎔() here.
        /// </summary>
        public EvaluatedAsInternationalTransport(DateTime start, DateTime end) {
            this.덷(start);
            this.돎(end);
        }

        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_msg_VyhodnocenoVRezimuMezinarodniDopravy;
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
