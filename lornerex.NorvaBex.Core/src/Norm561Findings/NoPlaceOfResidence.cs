/*
 * Declares a reported 2017 finding whose overrides each return a fixed value: the message
 * locMessages.n_561_2017_msg_BezMistaBydliste, ek.돇, ej.돇, and two strings from hb. No input
 * reaches any of them, so every instance answers the same.
 */
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;
using Norm561;
using 돛;
using System.Runtime.CompilerServices;
using hb = d.hb;

namespace Norm561Findings
{
    /// <summary>
    /// No place of residence; fixed severity and category, no measured parameters.
    /// </summary>
    [ReportedFinding]
    internal class NoPlaceOfResidence : Finding2017
    {
        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_msg_BezMistaBydliste;
        }

        [SpecialName]
        public override ek 돛()
        {
            return ek.돇;
        }

        [SpecialName]
        public override ej 덷()
        {
            return ej.돇;
        }

        /// <summary>
        /// 돇 and 돖 call different hb members, 돢덻 and 돢돫.
        /// </summary>
        [SpecialName]
        public override string 돇()
        {
            return hb.돢덻();
        }

        [SpecialName]
        public override string 돖()
        {
            return hb.돢돫();
        }
    }
}
