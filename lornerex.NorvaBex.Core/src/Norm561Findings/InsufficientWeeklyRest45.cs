/*
 * Flags a weekly rest that fell short against the longer bands, storing its minutes and appending
 * them to 뎔() through MinToHMShort. It shares el.뎙 and the hb strings with
 * InsufficientWeeklyRest24, and differs only in its message key and the 돛 thresholds.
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
    internal class InsufficientWeeklyRest45 : Finding2017
    {
        private double restMinutes;

        [SpecialName]
        public double RestMinutes()
        {
            return restMinutes;
        }

        [SpecialName]
        public void SetRestMinutes(double value)
        {
            restMinutes = value;
        }

        [SpecialName]
        public override el 돎()
        {
            return el.뎙;
        }

        public InsufficientWeeklyRest45() { }

        public InsufficientWeeklyRest45(DateTime start, DateTime end, double minutes) {
            restMinutes = minutes;
            base.덷(start);
            this.돎(end);
            this.뎔().Add(bbLocParam.MinToHMShort(minutes));
        }

        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_msg_NedostatecnaDobaTOD45;
        }

        /// <summary>
        /// Below 2160 minutes (36 h) gives ek.돇, 2160 to under 2520 (42 h) ek.돛, 2520 or more ek.돎;
        /// e.g. 2400 minutes (40 h) yields ek.돛.
        /// </summary>
        [SpecialName]
        public override ek 돛()
        {
            double num = restMinutes;
            if (num < 2160.0)
            {
                return ek.돇;
            }
            if (num < 2520.0)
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
