/*
 * Records a 2017-norm finding for an over-long gap between weekly rests. The constructor sets the
 * interval, stores the measured minutes and adds them as a days-hours-minutes message parameter.
 * The severity method later grades those same stored minutes against the twelve-day limit.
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
    /// <summary>
    /// Time between weekly rests exceeded twelve days, which is 17280 minutes (12 × 1440).
    /// </summary>
    internal class ExceededTimeBetweenWeeklyRests12 : Finding2017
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

        /// <summary>
        /// Leaves the minutes at zero, which the severity check reads as a negative excess and so
        /// grades lower.
        /// </summary>
        public ExceededTimeBetweenWeeklyRests12() { }

        public ExceededTimeBetweenWeeklyRests12(DateTime start, DateTime end, double minutes) {
            base.덷(start);
            this.돎(end);
            minutesBetweenRests = minutes;
            this.뎔().Add(bbLocParam.MinToDHM(minutes));
        }

        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_msg_PrekrocenaDobaMeziTOD12;
        }

        /// <summary>
        /// An excess under 180 minutes gives one severity and anything larger the other. For
        /// example, 17400 minutes gives an excess of 120.
        /// </summary>
        [SpecialName]
        public override ek 돛()
        {
            double num = minutesBetweenRests - 17280.0;
            // An excess of exactly 180 minutes (17460 in total) is not under the bound, so it gets
            // the higher grade; any total below 17280 gives a negative excess and the lower grade.
            if (num < 180.0)
            {
                return ek.돎;
            }
            return ek.돇;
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
