/*
 * Records a span between two times and grades it by its length in minutes. No duration field is
 * kept, so the constructor formats end minus start as the message parameter. 돛() recomputes the
 * span from values read back from the base class.
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 덳
{
    /// <summary>Překročena doba mezi TOD - poslední předchozí TOD bez bezpečné zastávky a této chyby řízení nebo vícedenního odpočinku < 23 h.</summary>
    internal class InsufficientWeeklyRestAfterException : 돖.AetrFinding
    {
        public override global::돛.Finding.el 돎() => global::돛.Finding.el.뎙;

        public InsufficientWeeklyRestAfterException() { }
        public InsufficientWeeklyRestAfterException(DateTime start, DateTime end)
        {
            this.덷(start);
            this.돎(end);

            // End minus start gives a TimeSpan, and its TotalMinutes is formatted as days, hours
            // and minutes.
            this.뎔().Add(bbLocParam.MinToDHM((end - start).TotalMinutes));
        }

        public override bbLoc 덳() => locMessages.n_AETR_msg_NedostatecnaDobaTODPoVyjimce;

        public override global::돛.Finding.ek 돛()
        {
            // The span is recomputed from 덹() minus 뎳(), and a longer span moves toward ek.돎: 3900
            // or less gives ek.돇, 4000 gives ek.돛, and above 4020 gives ek.돎.
            var restMinutes = (this.덹() - this.뎳()).TotalMinutes;
            if (restMinutes <= 3900)
                return global::돛.Finding.ek.돇;
            else if (restMinutes <= 4020)
                return global::돛.Finding.ek.돛;
            else
                return global::돛.Finding.ek.돎;
        }

        public override global::돛.Finding.ej 덷() => global::돛.Finding.ej.덷;

        public override string 돇() => d.hb.돢덻();

        public override string 돖() => d.hb.돢뎢();

        public override string 뎜() => d.hb.돀뎜();
    }
}
