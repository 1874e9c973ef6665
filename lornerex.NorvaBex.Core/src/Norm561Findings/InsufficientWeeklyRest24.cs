/*
 * Flags a weekly rest that fell short, storing its length in minutes and appending it to 뎔() as a
 * short hours-minutes parameter. 돛 ranks the stored length itself, so unlike the driving findings
 * the bands run downward, and the shortest rests get ek.돇.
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
    internal class InsufficientWeeklyRest24 : Finding2017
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

        public InsufficientWeeklyRest24() { }

        public InsufficientWeeklyRest24(DateTime start, DateTime end, double minutes) {
            restMinutes = minutes;
            base.덷(start);
            this.돎(end);
            this.뎔().Add(bbLocParam.MinToHMShort(minutes));
        }

        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_msg_NedostatecnaDobaTOD24;
        }

        /// <summary>
        /// Below 1200 minutes (20 h) gives ek.돇, 1200 to under 1320 (22 h) ek.돛, 1320 or more ek.돎;
        /// e.g. 1250 minutes yields ek.돛. A parameterless instance keeps 0 and yields ek.돇.
        /// </summary>
        [SpecialName]
        public override ek 돛()
        {
            double num = restMinutes;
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
