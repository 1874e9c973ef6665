/*
 * Records a daily driving duration and grades it against a 600-minute limit. The constructor
 * stores the duration and passes start, end and the 600-minute limit with the duration to
 * base-class overloads. It then adds the duration as a message parameter. 돛() picks one of three
 * grades from the stored duration.
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 덳
{
    /// <summary>Překročena maximálně povolená doba řízení dne.</summary>
    internal class DailyDrivingOver10Hours : 돖.AetrFinding
    {
        private double duration;

        public override global::돛.Finding.el 돎() => global::돛.Finding.el.돎;

        public double 돢() => duration;
        public void 덷(double value) => duration = value;

        public DailyDrivingOver10Hours() { }
        public DailyDrivingOver10Hours(DateTime start, DateTime end, double drivingDuration)
        {
            // Overloads resolve by argument type: the DateTime start goes to a base-class
            // overload, and the double duration goes to the setter declared above.
            this.덷(start);
            this.돎(end);
            this.덷(drivingDuration);
            this.덷(600, drivingDuration);


            this.뎔().Add(bbLocParam.MinToHMShort(drivingDuration));
        }
        public override bbLoc 덳() => locMessages.n_AETR_msg_DobaRizeniDelsiJak10Hodin;

        public override global::돛.Finding.ek 돛()
        {
            // Three steps on the duration: 650 gives ek.돎, 700 gives ek.돛, and 720 or more gives
            // ek.돇.
            if (this.돢() < 660)
                return global::돛.Finding.ek.돎;
            else if (this.돢() < 720)
                return global::돛.Finding.ek.돛;
            else
                return global::돛.Finding.ek.돇;
        }

        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.덷;

        public override string 돇() => d.hb.돢뎢();

        public override string 돖() => d.hb.돎뎯();
    }
}
