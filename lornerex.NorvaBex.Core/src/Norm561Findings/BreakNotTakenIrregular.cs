/*
 * Irregular-norm counterpart of BreakNotTaken, with the same fields and constructor sequence, but
 * the limit handed to 덷 is 180 minutes, the tiers in 돛 sit lower, the message key is the irregular
 * one, and it also overrides 뎜 with hb.뎓덷. A parameterless instance keeps 0 driving minutes and
 * ranks ek.돎.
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
    internal class BreakNotTakenIrregular : Finding2017
    {
        private double drivingMinutes;
        private double breakMinutes;

        [SpecialName]
        public override el 돎()
        {
            return el.돖;
        }

        [SpecialName]
        public double DrivingMinutes()
        {
            return drivingMinutes;
        }

        [SpecialName]
        public void SetDrivingMinutes(double value)
        {
            drivingMinutes = value;
        }

        [SpecialName]
        public double BreakMinutes()
        {
            return breakMinutes;
        }

        [SpecialName]
        public void SetBreakMinutes(double value)
        {
            breakMinutes = value;
        }

        public BreakNotTakenIrregular() { }

        /// <summary>
        /// 180.0 minutes is 3 h; the driving time is stored for 돛 and also appended to 뎔() via
        /// MinToHMShort.
        /// </summary>
        public BreakNotTakenIrregular(DateTime start, DateTime end, double driving, double breakLength) {
            base.덷(start);
            base.돎(end);
            this.SetDrivingMinutes(driving);
            this.덷(180.0, driving);
            this.뎔().Add(bbLocParam.MinToHMShort(driving));
        }

        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_msg_NedodrzeniPrestavkyVRizeniNepravidelna;
        }

        /// <summary>
        /// Under 210 minutes gives ek.돎, 210 to under 270 ek.돛, 270 or more ek.돇; e.g. 240 minutes
        /// yields ek.돛, where BreakNotTaken would give ek.돎.
        /// </summary>
        [SpecialName]
        public override ek 돛()
        {
            if (this.DrivingMinutes() < 210.0)
            {
                return ek.돎;
            }
            if (this.DrivingMinutes() < 270.0)
            {
                return ek.돛;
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

        [SpecialName]
        public override string 뎜()
        {
            return hb.뎓덷();
        }
    }
}
