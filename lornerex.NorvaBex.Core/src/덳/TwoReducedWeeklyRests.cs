/*
 * Pairs two EvaluationRest values and grades on the longer of their two durations. The constructor
 * stores both rests, stores the 돛() result of each as a duration, and adds both durations as
 * message parameters. 돔() includes both rests in its text when they are set. 돛() compares the
 * larger duration against 2520 and 2160.
 */
using System;
using lornerex.App.Localization;

namespace 덳
{
    /// <summary>Dvě zkrácené TOD <= 160 hodin (jiná, nepravidelná doba odpočinku).</summary>
    internal class TwoReducedWeeklyRests : 돖.AetrFinding
    {
        private double firstDuration;

        public override global::돛.Finding.el 돎() => global::돛.Finding.el.뎙;
        public double 돢() => firstDuration;
        public void 덷(double value) => firstDuration = value;

        private double secondDuration;
        public double 뎴() => secondDuration;
        public void 돎(double value) => secondDuration = value;

        private 돖.EvaluationRest firstRest;
        public 돖.EvaluationRest 뎽() => firstRest;
        public void 덷(돖.EvaluationRest value) => firstRest = value;

        private 돖.EvaluationRest secondRest;
        public 돖.EvaluationRest 돬() => secondRest;
        public void 돎(돖.EvaluationRest value) => secondRest = value;

        public TwoReducedWeeklyRests() { }
        public TwoReducedWeeklyRests(DateTime start, DateTime end, 돖.EvaluationRest first, 돖.EvaluationRest second)
        {
            this.덷(start);
            this.돎(end);
            // Overloads resolve by type: start and end go to base-class overloads, and the rests
            // go to the setters above. first and second must not be null, since 돛() is called on
            // both next.
            this.덷(first);
            this.돎(second);

            this.덷(first.돛());
            this.돎(second.돛());

            this.뎔().Add(bbLocParam.MinToHMShort(this.돢()));
            this.뎔().Add(bbLocParam.MinToHMShort(this.뎴()));
        }

        /// <summary>
        /// The full name is needed because this file imports only lornerex.App.Localization.
        /// </summary>
        public override bbLoc 덳() => lornerex.NorvaBex.API.Localization.locMessages.n_AETR_msg_DvaZkraceneTOD;

        /// <summary>
        /// When both rests are set, this joins this finding's ToString and each rest's ToString
        /// between texts from d.hb. If either is null, as after the parameterless constructor, it
        /// falls back to the base result.
        /// </summary>
        public override string 돔() => this.뎽() != null && this.돬() != null
            ? this.ToString() + d.hb.뎡뎋() + this.뎽().ToString() + d.hb.뎴돒() + this.돬().ToString() + d.hb.뎡돥()
            : base.돔();

        public override global::돛.Finding.ek 돛()
        {
            // The larger of the two durations decides the grade: 2000 and 2300 give 2300 and ek.돛.
            // Any value of 2520 or more gives ek.돎, and below 2160 gives ek.돇, which is also the
            // result when both durations stay zero.
            double longest = this.돢();
            if (this.secondDuration > longest)
                longest = this.secondDuration;

            if (longest >= 2520)
                return global::돛.Finding.ek.돎;
            else if (longest >= 2160)
                return global::돛.Finding.ek.돛;
            else
                return global::돛.Finding.ek.돇;
        }

        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.덷;

        public override string 돇() => d.hb.돢덻();

        public override string 돖() => d.hb.돢뎢();

        public override string 뎜() => d.hb.뎓덷();
    }
}
