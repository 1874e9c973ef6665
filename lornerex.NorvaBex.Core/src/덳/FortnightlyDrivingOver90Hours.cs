/*
 * Records a driving total and grades it against a 5400-minute limit. The constructor stores the
 * total, passes start, end and the limit pair to base-class overloads, and adds the formatted
 * total as a message parameter. 돛() uses four steps, the only grading here that reaches ek.돖
 * besides the weekly driving finding.
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 덳
{
    /// <summary>Překročena povolená doba řízení za dva týdny (90 hodin).</summary>
    internal class FortnightlyDrivingOver90Hours : 돖.AetrFinding
    {
        private double duration;

        public override global::돛.Finding.el 돎() => global::돛.Finding.el.돇;

        public double 돢() => duration;
        public void 덷(double value) => duration = value;

        public FortnightlyDrivingOver90Hours() { }
        public FortnightlyDrivingOver90Hours(DateTime start, DateTime end, double drivingDuration)
        {
            this.덷(start);
            this.돎(end);
            this.덷(drivingDuration);
            // The 5400 limit goes with the actual total to the two-argument base overload.
            this.덷(5400, drivingDuration);

            this.뎔().Add(bbLocParam.MinToHMShort(drivingDuration));
        }
        public override bbLoc 덳() => locMessages.n_AETR_msg_DobaRizeniVeDvouTydnechViceNez90Hodin;

        public override global::돛.Finding.ek 돛()
        {
            // The grade reads the field directly: 5900 gives ek.돎, 6100 gives ek.돛, 6500 gives
            // ek.돇, and 6750 or more gives ek.돖.
            if (this.duration < 6000)
                return global::돛.Finding.ek.돎;
            else if (this.duration < 6300)
                return global::돛.Finding.ek.돛;
            else if (this.duration < 6750)
                return global::돛.Finding.ek.돇;
            else
                return global::돛.Finding.ek.돖;
        }

        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.덷;

        public override string 돇() => d.hb.돢뎢();

        public override string 돖() => d.hb.돢뎁();
    }
}
