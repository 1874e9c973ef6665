/*
 * Alert records for the checks in Main_NV589_2006. Each concrete class is built from the time span
 * it covers and one measured value. It stores that value and adds it to Args in formatted form as
 * the message argument. The two abstract bases supply the law name and source text, and the PD
 * base also supplies an author. Each subclass fixes its topic, message, kind, article and
 * paragraph, and derives Grade from the stored value using two thresholds. The values are minutes,
 * except in the shortened-rest count alert. The parameterless constructors leave the value at
 * zero, so Grade is then computed from zero.
 */
using System;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.Core.Model;
using lornerex.NorvaBex.Core.Model.Work;
using lornerex.NorvaBex.PlugIn;

namespace lornerex.NorvaBex.Core.PlugIn.Standard.Law.CZ.NV_589_2006
{
    /// <summary>
    /// Base for the standard checks: it gives the regulation's law name and the core source text,
    /// and subclasses may replace both.
    /// </summary>
    abstract class AlertNV589 : Alert
    {
        public override String LawName => (string)locMessages.law_CZ_NV589_2006;
        public override String Source => Loc.cLoad.Core_Source;
        protected AlertNV589() { }
    }

    /// <summary>
    /// Base with a separate law-name message, which also supplies the author name that AlertNV589
    /// leaves to Alert.
    /// </summary>
    abstract class AlertNV589PD : Alert
    {
        public override String LawName => (string)locMessages.n_589_MHD_PD_norma;
        public override String Source => Loc.cLoad.Core_Source;
        public override String AuthorName => Loc.cLoad.Core_Author;
        protected AlertNV589PD() { }
    }

}

namespace lornerex.NorvaBex.Core.PlugIn.Standard.Law.CZ.NV_589_2006
{
    /// <summary>
    /// Raised by BreakCheck.Report when a driving segment passes the driving limit without enough
    /// break. It carries the segment's driving minutes and its break total.
    /// </summary>
    class PBreakText : AlertNV589
    {
        double _driving;
        double _breakSum;

        public override Alert.eTopic Topic => Alert.eTopic.Break;

        public double Driving { get { return _driving; } set { _driving = value; } }
        public double BreakSum { get { return _breakSum; } set { _breakSum = value; } }

        public PBreakText() { }

        public PBreakText(DateTime from, DateTime to, double driving, double breakSum)
        {
            Start = from;
            End = to;
            Driving = driving;
            BreakSum = breakSum;
            // Only the driving time becomes a message argument, formatted from minutes as hours
            // and minutes; BreakSum is stored but not shown.
            Args.Add(bbLocParam.MinToHMShort(driving));
        }

        /// <summary>
        /// Replaces the base law name with the general message for this regulation.
        /// </summary>
        public override String LawName => (string)locMessages.n_589_MHD_norma;
        public override bbLoc Message => locMessages.n_589_MHD_msg_NedodrzeniPrestavkyVRizeni;
        public override Alert.eGrade Grade
        {
            get
            {
                // Driving minutes grade the alert: under 270 gives Low, 270 up to 330 gives
                // Medium, and 330 or more gives High; for example, 300 minutes is Medium.
                if (Driving < 270d)
                {
                    return Alert.eGrade.Low;
                }
                else if (Driving < 330d)
                {
                    return Alert.eGrade.Medium;
                }
                else
                {
                    return Alert.eGrade.High;
                }
            }
        }
        public override Alert.eKind Kind => Alert.eKind.Violation;
        public override String Article => Loc.cLoad.Art_Break;
        public override String Paragraph => Loc.cLoad.Par_Main;
    }

    /// <summary>
    /// Raised when the longest rest in the 24 hours after a day start is at least 540 but under 660
    /// minutes. AnalyseWeek counts these alerts for the shortened-rest limit.
    /// </summary>
    class POdpocinkuV11Text : AlertNV589
    {
        double _Remain;

        public override Alert.eTopic Topic => Alert.eTopic.DailyRest;

        public double Remain { get { return _Remain; } set { _Remain = value; } }

        public POdpocinkuV11Text() { }

        public POdpocinkuV11Text(DateTime from, DateTime to, double duration)
        {
            Start = from;
            End = to;
            Remain = duration;
            Args.Add(bbLocParam.MinToHMShort(duration));
        }

        public override String LawName => (string)locMessages.n_589_MHD_norma;
        public override bbLoc Message => locMessages.n_589_MHD_msg_DobaOdpocinkuPod11Hodin;
        public override Alert.eGrade Grade
        {
            get
            {
                // Rest above 600 minutes is Low and above 510 is Medium; for example, 540 minutes
                // is Medium. Because the trigger needs at least 540, this alert is never High in
                // practice.
                if (Remain > 600d)
                {
                    return Alert.eGrade.Low;
                }
                else if (Remain > 510d)
                {
                    return Alert.eGrade.Medium;
                }
                else
                {
                    return Alert.eGrade.High;
                }
            }
        }
        /// <summary>
        /// This is the only alert here whose kind is Notice rather than Violation, because a single
        /// shortened rest is allowed.
        /// </summary>
        public override Alert.eKind Kind => Alert.eKind.Notice;
        public override String Article => Loc.cLoad.Art_DailyRest;
        public override String Paragraph => Loc.cLoad.Par_DailyRest;
    }

    /// <summary>
    /// Raised when the longest rest in the 24 hours after a day start is under 540 minutes.
    /// </summary>
    class POdpocinkuV9Text : AlertNV589
    {
        double _Remain;

        public override Alert.eTopic Topic => Alert.eTopic.DailyRest;

        public double Remain { get { return _Remain; } set { _Remain = value; } }

        public POdpocinkuV9Text() { }

        public POdpocinkuV9Text(DateTime from, DateTime to, double duration)
        {
            Start = from;
            End = to;
            Remain = duration;
            Args.Add(bbLocParam.MinToHMShort(duration));
        }

        public override String LawName => (string)locMessages.n_589_MHD_norma;
        public override bbLoc Message => locMessages.n_589_MHD_msg_DobaOdpocinkuPod9Hodin;
        public override Alert.eGrade Grade
        {
            get
            {
                // Rest above 480 minutes is Low, above 420 is Medium, and 420 or less is High; for
                // example, 450 minutes is Medium.
                if (Remain > 480d)
                {
                    return Alert.eGrade.Low;
                }
                else if (Remain > 420d)
                {
                    return Alert.eGrade.Medium;
                }
                else
                {
                    return Alert.eGrade.High;
                }
            }
        }
        public override Alert.eKind Kind => Alert.eKind.Violation;
        public override String Article => Loc.cLoad.Art_DailyRest;
        public override String Paragraph => Loc.cLoad.Par_ShortenedRest;
        public override String Letter => Loc.cLoad.Let_ShortenedRest;
    }

    /// <summary>
    /// Raised by AnalyseWeek when the rest recorded across three consecutive weeks is under 6300
    /// minutes.
    /// </summary>
    class PDobaOdpocinkuVTriTydnechText : AlertNV589
    {
        double _Remain;

        public override Alert.eTopic Topic => Alert.eTopic.PeriodRest;

        public double Remain { get { return _Remain; } set { _Remain = value; } }

        public PDobaOdpocinkuVTriTydnechText() { }

        public PDobaOdpocinkuVTriTydnechText(DateTime from, DateTime to, double duration)
        {
            Start = from;
            End = to;
            Remain = duration;
            Args.Add(bbLocParam.MinToHMShort(duration));
        }

        public override bbLoc Message => locMessages.n_589_MHD_msg_DobaTODVeTrechTydnechMeneNez105Hodin;
        public override Alert.eGrade Grade
        {
            get
            {
                // Rest above 6000 minutes is Low, above 5400 is Medium, and otherwise High; for
                // example, 5700 minutes is Medium.
                if (Remain > 6000d)
                {
                    return Alert.eGrade.Low;
                }
                else if (Remain > 5400d)
                {
                    return Alert.eGrade.Medium;
                }
                else
                {
                    return Alert.eGrade.High;
                }
            }
        }
        public override Alert.eKind Kind => Alert.eKind.Violation;
        public override String Article => Loc.cLoad.Art_WeeklyRest;
        public override String Paragraph => Loc.cLoad.Par_Main;
    }

    /// <summary>
    /// Raised when the driving in one day, up to WorkEnd, exceeds 600 minutes. This alert cites a
    /// different law from the rest of the file.
    /// </summary>
    class POdpocinkuV10HTOText_CZ111_1994 : AlertNV589
    {
        double _Remain;

        public override Alert.eTopic Topic => Alert.eTopic.DailyDriving;

        public double Remain { get { return _Remain; } set { _Remain = value; } }

        public POdpocinkuV10HTOText_CZ111_1994() { }

        public POdpocinkuV10HTOText_CZ111_1994(DateTime from, DateTime to, double duration)
        {
            Start = from;
            End = to;
            Remain = duration;
            Args.Add(bbLocParam.MinToHMShort(duration));
        }

        public override bbLoc Message => locMessages.n_589_MHD_msg_DobaRizeniDelsiJak10Hodin;
        public override Alert.eGrade Grade
        {
            get
            {
                // Driving under 660 minutes is Low, under 720 is Medium, and 720 or more is High;
                // for example, 700 minutes is Medium.
                if (Remain < 660d)
                {
                    return Alert.eGrade.Low;
                }
                else if (Remain < 720d)
                {
                    return Alert.eGrade.Medium;
                }
                else
                {
                    return Alert.eGrade.High;
                }
            }
        }
        public override Alert.eKind Kind => Alert.eKind.Violation;
        /// <summary>
        /// These four overrides replace the base's law name and source with those of the other law,
        /// so the alert points to that law's text.
        /// </summary>
        public override String LawName => (string)locMessages.law_CZ_Z111_1994;
        public override String Source => Loc.cLoad.Z111_Source;
        public override String Article => Loc.cLoad.Z111_Article;
        public override String Paragraph => Loc.cLoad.Z111_Paragraph;
    }

    /// <summary>
    /// Raised by AnalyseWeek when driving over the previous week and the current week together
    /// exceeds 6000 minutes.
    /// </summary>
    class POdpocinkuV100HTOText : AlertNV589
    {
        double _Remain;

        public override Alert.eTopic Topic => Alert.eTopic.PeriodDriving;

        public double Remain { get { return _Remain; } set { _Remain = value; } }

        public POdpocinkuV100HTOText() { }

        public POdpocinkuV100HTOText(DateTime from, DateTime to, double duration)
        {
            Start = from;
            End = to;
            Remain = duration;
            Args.Add(bbLocParam.MinToHMShort(duration));
        }

        public override bbLoc Message => locMessages.n_589_MHD_msg_DobaRizeniVeDvouTydnechDelsiJak100Hodin;
        public override Alert.eGrade Grade
        {
            get
            {
                // Driving under 6600 minutes is Low, under 7200 is Medium, and 7200 or more is
                // High.
                if (Remain < 6600d)
                {
                    return Alert.eGrade.Low;
                }
                else if (Remain < 7200d)
                {
                    return Alert.eGrade.Medium;
                }
                else
                {
                    return Alert.eGrade.High;
                }
            }
        }
        public override Alert.eKind Kind => Alert.eKind.Violation;
        public override String LawName => (string)locMessages.law_CZ_Z111_1994;
        public override String Source => Loc.cLoad.Z111_Source;
        public override String Article => Loc.cLoad.Z111_Article;
        public override String Paragraph => Loc.cLoad.Z111_Paragraph;
    }

    /// <summary>
    /// Raised when more than three shortened-rest alerts fall within one week. It keeps those
    /// alerts so the report can link them.
    /// </summary>
    class PPocetDennichOdpocinkuCountText : AlertNV589
    {
        double _count;

        public override Alert.eTopic Topic => Alert.eTopic.DailyRest;

        public double Count { get { return _count; } set { _count = value; } }

        public PPocetDennichOdpocinkuCountText() { }

        public PPocetDennichOdpocinkuCountText(DateTime from, DateTime to, AlertList shortened)
        {
            Start = from;
            End = to;
            // Count comes from the list size, and the same alerts are copied into Related, so
            // Count always equals the number of related alerts.
            Count = shortened.Count;
            Related.AddRange(shortened);
            // The count is shown as a plain number with no unit text.
            Args.Add(bbLocParam.Number(Count, (string)null));
        }

        public override bbLoc Message => locMessages.n_589_MHD_msg_ZkracenyDenniOdpocinekViceNez3xTydne;
        public override Alert.eGrade Grade
        {
            get
            {
                // The trigger needs at least 4, so 4 shortened rests is Low, 5 is Medium, and 6 or
                // more is High.
                if (_count <= 4d)
                {
                    return Alert.eGrade.Low;
                }
                else if (_count <= 5d)
                {
                    return Alert.eGrade.Medium;
                }
                else
                {
                    return Alert.eGrade.High;
                }
            }
        }
        public override Alert.eKind Kind => Alert.eKind.Violation;
        public override String Article => Loc.cLoad.Art_DailyRest;
        public override String Paragraph => Loc.cLoad.Par_ShortenedRest;
        public override String Letter => Loc.cLoad.Let_ShortenedRest;
    }

    /// <summary>
    /// Raised when more than 8640 minutes pass from the start of the current duty stretch to a
    /// weekly or 24-hour rest.
    /// </summary>
    class PTydennyOdpocinekText : AlertNV589
    {
        double _duration;

        public override Alert.eTopic Topic => Alert.eTopic.WeeklyRest;

        public double Duration { get { return _duration; } set { _duration = value; } }

        public PTydennyOdpocinekText() { }

        public PTydennyOdpocinekText(DateTime from, DateTime to, double duration)
        {
            Start = from;
            End = to;
            _duration = duration;
            // This value is formatted with days as well as hours and minutes, since it always
            // covers several days.
            Args.Add(bbLocParam.MinToDHM(duration));
        }

        public override bbLoc Message => locMessages.n_589_MHD_msg_NenalezenTydenniOdpocinekV7Dnech;
        public override Alert.eGrade Grade
        {
            get
            {
                // Under 10080 minutes is Low, under 11520 is Medium, and longer is High; for
                // example, 9000 minutes is Low.
                if (Duration < 10080d)
                {
                    return Alert.eGrade.Low;
                }
                else if (Duration < 11520d)
                {
                    return Alert.eGrade.Medium;
                }
                else
                {
                    return Alert.eGrade.High;
                }
            }
        }
        public override Alert.eKind Kind => Alert.eKind.Violation;
        public override String Article => Loc.cLoad.Art_WeeklyRest;
        public override String Paragraph => Loc.cLoad.Par_Main;
    }

    /// <summary>
    /// Raised by AnalyseCompensation for a compensation that was never settled. Duration is the
    /// missing rest in minutes.
    /// </summary>
    class PNemaNahraduOdpocinkuText : AlertNV589
    {
        double _duration;

        public override Alert.eTopic Topic => Alert.eTopic.DailyRest;

        public double Duration { get { return _duration; } set { _duration = value; } }

        public PNemaNahraduOdpocinkuText() { }

        public PNemaNahraduOdpocinkuText(DateTime from, DateTime to, double duration)
        {
            Start = from;
            End = to;
            Duration = duration;
            Args.Add(bbLocParam.MinToHMShort(duration));
        }

        public override bbLoc Message => locMessages.n_589_MHD_msg_NenalezenaNahradaOdpocinku;
        /// <summary>
        /// The grade is always Medium, whatever the missing amount.
        /// </summary>
        public override Alert.eGrade Grade => Alert.eGrade.Medium;
        public override Alert.eKind Kind => Alert.eKind.Violation;
        public override String Article => Loc.cLoad.Art_DailyRest;
        public override String Paragraph => Loc.cLoad.Par_ShortenedRest;
        public override String Letter => Loc.cLoad.Let_ShortenedRest;
    }

}
