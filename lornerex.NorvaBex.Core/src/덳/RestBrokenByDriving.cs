/*
 * Records a rest interrupted by driving and attaches the nested comment type. Both constructors
 * set ckq to a new dr. The driving duration only becomes a message parameter. 돛() grades on the
 * base-class 뎺() value, with higher values moving toward ek.돇.
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 덳
{
    /// <summary>Porušena doba odpočinku řízením.</summary>
    internal class RestBrokenByDriving : 돖.AetrFinding
    {
        public override global::돛.Finding.el 돎() => global::돛.Finding.el.뎡;

        public RestBrokenByDriving()
        {
            // This is set in both constructors, so a finding built either way carries a dr
            // comment.
            this.ckq = new dr();
        }
        public RestBrokenByDriving(DateTime start, DateTime end, double drivingDuration)
        {
            this.덷(start);
            this.돎(end);

            // The duration is formatted for the message only; it is neither stored nor used in
            // grading.
            this.뎔().Add(bbLocParam.MinToDHM(drivingDuration));
            this.ckq = new dr();
        }

        public override bbLoc 덳() => locMessages.n_AETR_msg_PorusenaOsadkaRizenim;

        public override global::돛.Finding.ek 돛()
        {
            // The grade rises with 뎺(): 20 gives ek.돎, 45 gives ek.돛, and 61 or more gives ek.돇.
            if (this.뎺() > 60)
                return global::돛.Finding.ek.돇;
            else if (this.뎺() > 30)
                return global::돛.Finding.ek.돛;
            else
                return global::돛.Finding.ek.돎;
        }

        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.덷;

        public override string 돇() => d.hb.돎뎯();

        public override string 돖() => d.hb.돏();

        public override string 뎜() => d.hb.뎚뎐();

        /// <summary>
        /// This overrides 덷 to return the n_AETR_cmt_RozhodnutiKontrolora message text.
        /// </summary>
        public class dr : global::돛.FindingComment
        {
            public override string 덷() => locMessages.n_AETR_cmt_RozhodnutiKontrolora;
        }
    }
}
