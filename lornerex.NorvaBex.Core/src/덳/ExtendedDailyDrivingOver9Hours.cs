using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 덳
{
    ///<summary>Překročena maximálně povolená doba řízení dne s posádkou rozšířenou o jednoho člena.</summary>
    internal class ExtendedDailyDrivingOver9Hours : 돖.AetrFinding
    {
        /// <summary>
        /// Measured driving time of the day in minutes for a crew extended by one member.
        /// </summary>
        private double duration;

        public override global::돛.Finding.el 돎() => global::돛.Finding.el.돎;

        public double 돢() => duration;
        public void 덷(double value) => duration = value;

        public ExtendedDailyDrivingOver9Hours() { }
        public ExtendedDailyDrivingOver9Hours(DateTime start, DateTime end, double drivingDuration)
        {
            this.덷(start);
            this.돎(end);
            this.덷(drivingDuration);
            // 540 minutes is the 9-hour limit named in the message, one hour below the single-day
            // case in DailyDrivingOver10Hours.
            this.덷(540, drivingDuration);


            this.뎔().Add(bbLocParam.MinToHMShort(drivingDuration));
        }
        public override bbLoc 덳() => locMessages.n_AETR_msg_DobaRizeniProdlouzenaNad9Hodin;

        public override global::돛.Finding.ek 돛()
        {
            // Grade steps sit at 600 and 660 minutes, one hour above the limit and then two; 665
            // minutes gets the heaviest grade.
            if (this.돢() < 600)
                return global::돛.Finding.ek.돎;
            else if (this.돢() < 660)
                return global::돛.Finding.ek.돛;
            else
                return global::돛.Finding.ek.돇;
        }
        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.돎;

        public override string 돇() => d.hb.돢뎢();

        public override string 돖() => d.hb.돎뎯();
    }
}
