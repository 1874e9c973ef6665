/*
 * Flags driving that ran past a limit: the constructor stores the driving minutes, hands the
 * 270-minute limit to the inherited 덷 overload and adds the formatted driving time as the message
 * parameter, and 돛 ranks those same minutes into ek tiers. A parameterless instance holds 0
 * minutes, which ranks ek.돎, until SetDrivingMinutes is called.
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
    internal class BreakNotTaken : Finding2017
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

        public BreakNotTaken() { }

        /// <summary>
        /// 270.0 minutes is 4 h 30 min, passed to 덷 alongside the measured driving minutes.
        /// </summary>
        public BreakNotTaken(DateTime start, DateTime end, double driving, double breakLength) {
            base.덷(start);
            base.돎(end);
            this.SetDrivingMinutes(driving);
            this.덷(270.0, driving);
            this.뎔().Add(bbLocParam.MinToHMShort(driving));
        }

        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_msg_NedodrzeniPrestavkyVRizeni;
        }

        /// <summary>
        /// Tiers by driving minutes: under 300 gives ek.돎, 300 to under 360 ek.돛, 360 and above
        /// ek.돇; e.g. 330 minutes yields ek.돛.
        /// </summary>
        [SpecialName]
        public override ek 돛()
        {
            if (this.DrivingMinutes() < 300.0)
            {
                return ek.돎;
            }
            if (this.DrivingMinutes() < 360.0)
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
            return hb.돢돊();
        }

        [SpecialName]
        public override string 돖()
        {
            return hb.돏();
        }
    }
}
