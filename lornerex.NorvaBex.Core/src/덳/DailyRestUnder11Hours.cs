/*
 * Records a daily rest duration and grades it with a 660-minute limit passed to the base class.
 * The constructor stores the rest, hands start, end and the limit pair to base-class overloads,
 * and adds the formatted duration as a message parameter. 돛() then grades the stored rest, mapping
 * a longer rest to ek.돎.
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 덳
{
    /// <summary>Doba do vyhovuje.</summary>
    internal class DailyRestUnder11Hours : 돖.AetrFinding
    {
        private double duration;

        public override global::돛.Finding.el 돎() => global::돛.Finding.el.뎡;

        public double 돢() => duration;
        public void 덷(double value) => duration = value;

        public DailyRestUnder11Hours() { }
        ///<param name="start">Začátek pověření</param>
        ///<param name="end">Konec pověření</param>
        /// <param name="restDuration">Délka</param>
        public DailyRestUnder11Hours(DateTime start, DateTime end, double restDuration)
        {
            this.덷(start);
            this.돎(end);
            this.덷(restDuration);
            // The 660 limit goes with the actual rest to the two-argument base overload, not to
            // the setter.
            this.덷(660, restDuration);
            this.뎔().Add(bbLocParam.MinToHMShort(restDuration));
        }

        public override bbLoc 덳() => locMessages.n_AETR_msg_DobaOdpocinkuPod11Hodin;

        public override global::돛.Finding.ek 돛()
        {
            // The bounds are strict: 620 gives ek.돎, exactly 600 gives ek.돛, and exactly 510 or
            // less gives ek.돇.
            if (this.돢() > 600)
                return global::돛.Finding.ek.돎;
            else if (this.돢() > 510)
                return global::돛.Finding.ek.돛;
            else
                return global::돛.Finding.ek.돇;
        }
        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.돎;

        public override string 돇() => d.hb.돢덻();

        public override string 돖() => d.hb.뎡뎦();
    }
}
