using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 덳
{
    /// <summary>Doba do vyhovuje (zkrácený odpočinek).</summary>
    internal class ReducedDailyRestUnder9Hours : 돖.AetrFinding
    {
        /// <summary>
        /// Measured rest in minutes for the shortened-rest case.
        /// </summary>
        private double duration;

        public override global::돛.Finding.el 돎() => global::돛.Finding.el.뎡;

        public double 돢() => duration;
        public void 덷(double value) => duration = value;

        public ReducedDailyRestUnder9Hours() { }
        ///<param name="start">Začátek pověření</param>
        ///<param name="end">Konec pověření</param>
        /// <param name="restDuration">Délka</param>
        public ReducedDailyRestUnder9Hours(DateTime start, DateTime end, double restDuration)
        {
            this.덷(start);
            this.돎(end);
            this.덷(restDuration);
            // Same 540-minute limit as DailyRestUnder9Hours, but a different message and paragraph text.
            this.덷(540, restDuration);
            this.뎔().Add(bbLocParam.MinToHMShort(restDuration));
        }


        public override bbLoc 덳() => locMessages.n_AETR_msg_DobaOdpocinku30Pod9Hodin;

        public override global::돛.Finding.ek 돛()
        {
            // Same 480 and 420 minute steps as DailyRestUnder9Hours, so both shortened-rest kinds grade alike.
            if (this.돢() >= 480)
                return global::돛.Finding.ek.돎;
            else if (this.돢() >= 420)
                return global::돛.Finding.ek.돛;
            else
                return global::돛.Finding.ek.돇;
        }
        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.덷;

        public override string 돇() => d.hb.돢덻();

        public override string 돖() => d.hb.돢뎁();
    }
}
