/*
 * Three alert types for working-time limits, each derived from AlertNV589PD and differing only in
 * topic and message. Each parameterized constructor sets Start and End and stores the duration in
 * minutes. It then adds that duration to Args once, converted by bbLocParam.MinToHMShort, so the
 * message receives the measured value. The parameterless constructors leave Duration and Args
 * untouched. All three report a Medium grade and the Violation kind.
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.PlugIn;

namespace lornerex.NorvaBex.Core.PlugIn.Standard.Law.CZ.NV_589_2006
{
    /// <summary>A shift of more than 780 minutes (13 h) of work.</summary>
    class PDobaPraceNad13HText : AlertNV589PD
    {
        public double Duration { get; set; }

        public override Alert.eTopic Topic => Alert.eTopic.DailyWork;

        public PDobaPraceNad13HText() { }

        public PDobaPraceNad13HText(DateTime from, DateTime to, double duration)
        {
            Start = from;
            End = to;
            Duration = duration;
            // Only the constructor adds this argument. Setting Duration afterwards does not update
            // Args, so the displayed value stays as it was at construction.
            Args.Add(bbLocParam.MinToHMShort(duration));
        }

        public override bbLoc Message => locMessages.n_589_MHD_PD_msg_DelkaSmenyDelsiNez13Hodin;
        public override Alert.eGrade Grade => Alert.eGrade.Medium;
        public override Alert.eKind Kind => Alert.eKind.Violation;
    }

    /// <summary>A shift with night work of more than 600 minutes (10 h) of work.</summary>
    class PNocniPraceNad10HText : AlertNV589PD
    {
        public double Duration { get; set; }

        public override Alert.eTopic Topic => Alert.eTopic.NightWork;

        public PNocniPraceNad10HText() { }

        public PNocniPraceNad10HText(DateTime from, DateTime to, double duration)
        {
            Start = from;
            End = to;
            Duration = duration;
            // The night-work limit is not checked here; the class only records and displays the
            // duration it is given.
            Args.Add(bbLocParam.MinToHMShort(duration));
        }

        public override bbLoc Message => locMessages.n_589_MHD_PD_msg_DelkaSmenyVNociDelsiNez10Hodin;
        public override Alert.eGrade Grade => Alert.eGrade.Medium;
        public override Alert.eKind Kind => Alert.eKind.Violation;
    }

    /// <summary>An average of more than 2880 minutes (48 h) of work a week over 26 weeks.</summary>
    class PPrumernaDobaPraceText : AlertNV589PD
    {
        public double Duration { get; set; }

        public override Alert.eTopic Topic => Alert.eTopic.PeriodWork;

        public PPrumernaDobaPraceText() { }

        /// <summary>
        /// Duration is stored exactly as passed. No averaging over weeks happens in this class; the
        /// caller supplies the computed value.
        /// </summary>
        public PPrumernaDobaPraceText(DateTime from, DateTime to, double duration)
        {
            Start = from;
            End = to;
            Duration = duration;
            Args.Add(bbLocParam.MinToHMShort(duration));
        }

        public override bbLoc Message => locMessages.n_589_MHD_PD_msg_PrumernaPracovniDoba26TydnuViceNez48Hodin;
        public override Alert.eGrade Grade => Alert.eGrade.Medium;
        public override Alert.eKind Kind => Alert.eKind.Violation;
    }
}
