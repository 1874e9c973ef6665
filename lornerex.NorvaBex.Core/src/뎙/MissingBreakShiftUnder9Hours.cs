/*
 * Finding that BreakRuleUpTo9Hours raises through Norm462MhdPd when a shift of at most 540 counted
 * minutes lacks enough break. It stores the evaluator's accumulated minutes, takes start and end
 * from the evaluator state, and adds the minutes formatted by bbLocParam.MinToHMShort to the list
 * from 뎔. Its grading thresholds match the over-9-hours finding, so only the message and the
 * evaluator that raises it differ.
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 뎙
{
    class MissingBreakShiftUnder9Hours : 돖.Norm462MhdPdViolation
    {
        private double minutes;

        public override 돛.Finding.el 돎()
        {
            return global::돛.Finding.el.뎜;
        }

        public double 돢()
        {
            return minutes;
        }

        public void 덷(double value)
        {
            minutes = value;
        }

        public MissingBreakShiftUnder9Hours()
        {
        }

        public MissingBreakShiftUnder9Hours(DateTime start, DateTime end, double value)
        {
            this.덷(start);
            this.돎(end);
            this.덷(value);
            this.뎔().Add(bbLocParam.MinToHMShort(value));
        }

        public override bbLoc 덳()
        {
            return locMessages.n_462_MHD_PD_msg_NeposkytnutiPrestavkyVPraciSmenaPod9Hodin;
        }

        /// <summary>
        /// Under 390 minutes gives ek.돎, under 420 gives ek.돛, and 420 or more gives ek.돇; e.g. 365
        /// gives ek.돎.
        /// </summary>
        public override 돛.Finding.ek 돛()
        {
            if (this.돢() < 390)
            {
                return global::돛.Finding.ek.돎;
            }

            if (this.돢() < 420)
            {
                return global::돛.Finding.ek.돛;
            }

            return global::돛.Finding.ek.돇;
        }

        public override 돛.Finding.ej 덷()
        {
            return global::돛.Finding.ej.덷;
        }

        public override string 돇()
        {
            return d.hb.돢덴();
        }

        public override string 돖()
        {
            return d.hb.돢뎢();
        }
    }
}
