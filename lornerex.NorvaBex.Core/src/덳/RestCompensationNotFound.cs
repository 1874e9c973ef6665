/*
 * Records a rest duration with a fixed grade. The constructor stores the duration, passes start
 * and end to base-class overloads, and adds the formatted duration as a message parameter. No
 * limit is handed on.
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 덳
{
    /// <summary>Nepovolený odpočinek před nebo po Zvláštní podmínce dopravy.</summary>
    internal class RestCompensationNotFound : 돖.AetrFinding
    {
        private double duration;

        public override global::돛.Finding.el 돎() => global::돛.Finding.el.뎙;

        public double 돢() => duration;
        public void 덷(double value) => duration = value;

        public RestCompensationNotFound() { }
        public RestCompensationNotFound(DateTime start, DateTime end, double restDuration)
        {
            this.덷(start);
            this.돎(end);
            this.덷(restDuration);

            this.뎔().Add(bbLocParam.MinToHMShort(restDuration));
        }

        public override bbLoc 덳() => locMessages.n_AETR_msg_NenalezenaNahradaOdpocinku;

        /// <summary>
        /// The grade is fixed: the stored duration feeds only 돢() and the message parameter, never
        /// the grade.
        /// </summary>
        public override global::돛.Finding.ek 돛() => global::돛.Finding.ek.돛;

        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.덷;

        public override string 돇() => d.hb.돢덻();

        public override string 돖() => d.hb.돢뎢();
    }
}
