/*
 * Flags a gap between weekly rests, storing it in minutes and adding it to 뎔() as a
 * days-hours-minutes parameter via MinToDHM. 돛 ranks only the part of the gap beyond 8640 minutes.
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
    internal class ExceededTimeBetweenWeeklyRests6 : Finding2017
    {
        private double minutesBetweenRests;

        [SpecialName]
        public override el 돎()
        {
            return el.뎙;
        }

        [SpecialName]
        public double MinutesBetweenRests()
        {
            return minutesBetweenRests;
        }

        [SpecialName]
        public void SetMinutesBetweenRests(double value)
        {
            minutesBetweenRests = value;
        }

        public ExceededTimeBetweenWeeklyRests6() { }

        public ExceededTimeBetweenWeeklyRests6(DateTime start, DateTime end, double minutes) {
            base.덷(start);
            this.돎(end);
            minutesBetweenRests = minutes;
            this.뎔().Add(bbLocParam.MinToDHM(minutes));
        }

        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_msg_PrekrocenaDobaMeziTOD6;
        }

        /// <summary>
        /// 8640 minutes is 6 × 24 h. An overshoot of 720 (12 h) or more gives ek.돇, 180 (3 h) to
        /// under 720 gives ek.돛, and less gives ek.돎; e.g. 9000 minutes leaves 360 and yields ek.돛.
        /// A gap at or below 8640 gives a negative overshoot and ek.돎.
        /// </summary>
        [SpecialName]
        public override ek 돛()
        {
            double num = minutesBetweenRests - 8640.0;
            if (num >= 720.0)
            {
                return ek.돇;
            }
            if (num >= 180.0)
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
