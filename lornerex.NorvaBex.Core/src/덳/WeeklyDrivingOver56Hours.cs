/*
 * Records a driving total and grades it against a 3360-minute limit. The constructor stores the
 * total, passes start, end and the limit pair to base-class overloads, and adds the formatted
 * total as a message parameter. 돛() grades the stored field in four steps, up to ek.돖.
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 덳
{
    /// <summary>Překročena povolená doba řízení za týden (56 hodin).</summary>
    internal class WeeklyDrivingOver56Hours : 돖.AetrFinding
    {
        private double duration;

        public override global::돛.Finding.el 돎() => global::돛.Finding.el.돛;

        public double 돢() => duration;
        public void 덷(double value) => duration = value;

        public WeeklyDrivingOver56Hours() { }
        public WeeklyDrivingOver56Hours(DateTime start, DateTime end, double drivingDuration)
        {
            this.덷(start);
            this.돎(end);
            this.덷(drivingDuration);
            // The 3360 limit goes with the actual total to the two-argument base overload.
            this.덷(3360, drivingDuration);

            this.뎔().Add(bbLocParam.MinToHMShort(drivingDuration));
        }
        public override bbLoc 덳() => locMessages.n_AETR_msg_DobaRizeniVTydnuViceNez56Hodin;

        public override global::돛.Finding.ek 돛()
        {
            // For example, 3500 gives ek.돎, 3700 gives ek.돛, 4000 gives ek.돇, and 4200 or more
            // gives ek.돖.
            if (this.duration < 3600)
                return global::돛.Finding.ek.돎;
            else if (this.duration < 3900)
                return global::돛.Finding.ek.돛;
            else if (this.duration < 4200)
                return global::돛.Finding.ek.돇;
            else
                return global::돛.Finding.ek.돖;
        }

        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.덷;

        public override string 돇() => d.hb.돢뎢();

        public override string 돖() => d.hb.뎡뎦();
    }
}
