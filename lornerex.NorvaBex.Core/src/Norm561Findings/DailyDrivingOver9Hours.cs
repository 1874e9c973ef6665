/*
 * Flags a day whose driving exceeded 540 minutes (9 h), keeping the driving and rest minutes and
 * the contributing findings. The constructor appends those findings to ckx, passes the limit and
 * the driving minutes to 덷, and adds the formatted driving time to 뎔(). 돛 then combines driving
 * with rest to choose among four ek values.
 */
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;
using Norm561;
using 돛;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using hb = d.hb;

namespace Norm561Findings
{
    internal class DailyDrivingOver9Hours : Finding2017
    {
        private double drivingMinutes;
        private double restMinutes;

        [SpecialName]
        public override el 돎()
        {
            return el.돎;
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
        public double RestMinutes()
        {
            return restMinutes;
        }

        [SpecialName]
        public void SetRestMinutes(double value)
        {
            restMinutes = value;
        }

        public DailyDrivingOver9Hours() { }

        /// <summary>
        /// Rest is stored only for 돛; it adds no message parameter.
        /// </summary>
        public DailyDrivingOver9Hours(DateTime start, DateTime end, double driving, double rest, List<Finding> findings) {
            base.덷(start);
            base.돎(end);
            this.SetDrivingMinutes(driving);
            this.SetRestMinutes(rest);
            ckx.AddRange((IEnumerable<Finding>)findings);
            this.덷(540.0, driving);
            this.뎔().Add(bbLocParam.MinToHMShort(driving));
        }

        [SpecialName]
        public override bbLoc 덳()
        {
            return locMessages.n_561_2017_msg_PrekroceniDenniDobyRizeni9Hodin;
        }

        /// <summary>
        /// Checked in order, so the combined test wins: 810 minutes (13 h 30 min) or more with rest
        /// under 270 gives ek.돖, otherwise 660 or more gives ek.돇, 600 or more ek.돛, and anything
        /// less ek.돎. E.g. driving 820 with rest 300 misses the first test and yields ek.돇.
        /// </summary>
        [SpecialName]
        public override ek 돛()
        {
            if (this.DrivingMinutes() >= 810.0 && this.RestMinutes() < 270.0)
            {
                return ek.돖;
            }
            if (this.DrivingMinutes() >= 660.0)
            {
                return ek.돇;
            }
            if (this.DrivingMinutes() >= 600.0)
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
            return hb.돢뎢();
        }

        [SpecialName]
        public override string 돖()
        {
            return hb.돎뎯();
        }
    }
}
