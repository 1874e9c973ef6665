/*
 * Finding for one evaluated week whose summed work minutes exceed 3600 in Norm462MhdPd. It stores
 * the week's start, end and total, and adds the total to the message parameters via
 * bbLocParam.MinToHMShort. It then grades itself by that total. It shares el.돀 and d.hb.뎛독 with
 * the moving-average finding.
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 뎙
{
    class WeeklyWorkingTimeOver60Hours : 돖.Norm462MhdPdViolation
    {
        private double minutes;

        public override 돛.Finding.el 돎()
        {
            return global::돛.Finding.el.돀;
        }

        public double 돢()
        {
            return minutes;
        }

        public void 덷(double value)
        {
            minutes = value;
        }

        public WeeklyWorkingTimeOver60Hours()
        {
        }

        public WeeklyWorkingTimeOver60Hours(DateTime start, DateTime end, double value)
        {
            this.덷(start);
            this.돎(end);
            this.덷(value);
            this.뎔().Add(bbLocParam.MinToHMShort(value));
        }

        public override bbLoc 덳()
        {
            return locMessages.n_462_MHD_PD_msg_PracovniDobaVTydnuDelsiJak60Hodin;
        }

        /// <summary>
        /// Because Norm462MhdPd only creates this finding above 3600 minutes, a total from 3601 to
        /// 3899 grades ek.돎, 3900 to 4199 grades ek.돛, and 4200 or more grades ek.돇; e.g. 4000
        /// gives ek.돛.
        /// </summary>
        public override 돛.Finding.ek 돛()
        {
            if (this.돢() < 3900)
            {
                return global::돛.Finding.ek.돎;
            }

            if (this.돢() < 4200)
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
            return d.hb.뎛독();
        }
    }
}
