using System;
using System.Collections.Generic;
using lornerex.App.Localization;

namespace lornerex.NorvaBex.Messages
{
    internal enum bbCoreMessageType
    {
        Undefined,
        Info,
        Offence
    }

    internal enum bbCoreMessageClass
    {
        Unknown,
        Environment,
        Manufacturer,
        OutOfScope,
        PreviousCompany,
        PreviousDriver,
        RegulationSelection,
        RestCompensation,
        SafetyRestCalculation,
        SafetyRest,
        Scheduler,
        TachoCalculation,
        TachoSpeed,
        TachoTimeDate,
        WeeklyRest,
        Narrative
    }

    /// <summary>In rising order.</summary>
    internal enum bbCoreMessageSeverity
    {
        Info,
        Warning,
        Fault,
        Offence,
        Felony
    }

    /// <summary>
    /// A message of an evaluation under the name the evaluator's readable form
    /// (bbWelmerio_Core_Engine_API) uses: its code, interval, kind, class, severity, text
    /// parameters and legal reference.
    /// </summary>
    internal abstract class bbCoreMessage
    {
        private DateTime timeBegin;
        private DateTime timeEnd;

        public DateTime GetTimeBegin() => timeBegin;

        public void SetTimeBegin(DateTime time) => timeBegin = time;

        public DateTime GetTimeEnd() => timeEnd;

        public void SetTimeEnd(DateTime time) => timeEnd = time;

        public abstract string GetCode();

        public abstract bbCoreMessageType GetMessageType();

        public abstract bbCoreMessageClass GetClass();

        public abstract bbCoreMessageSeverity GetSeverity();

        public virtual List<bbLocParam> GetParams() => new();

        public virtual string GetLawCode() => "";

        public virtual string GetSection() => "";

        public virtual string GetSubsection() => "";

        public virtual string GetPoint() => "";
    }

    /// <summary>
    /// A finding of the evaluation engine (돛.Finding) as a message: an offence computed from the
    /// tachograph data, its grade (돎 lowest … 덷 highest) as the severity, its hidden legal
    /// reference as the law code.
    /// </summary>
    internal class bbCoreMessageFinding : bbCoreMessage
    {
        private readonly global::돛.Finding finding;

        public bbCoreMessageFinding(global::돛.Finding finding)
        {
            this.finding = finding;
            SetTimeBegin(finding.뎳());
            SetTimeEnd(finding.덹());
        }

        public override string GetCode() => finding.돇();

        public override bbCoreMessageType GetMessageType() => bbCoreMessageType.Offence;

        /// <summary>
        /// The finding types of the weekly rest (not found, insufficient, time between weekly rests
        /// exceeded, compensation not found) are of the kind 뎙; every other kind has no class of
        /// its own here.
        /// </summary>
        public override bbCoreMessageClass GetClass() => finding.돎() == global::돛.Finding.el.뎙 ? bbCoreMessageClass.WeeklyRest : bbCoreMessageClass.TachoCalculation;

        public override bbCoreMessageSeverity GetSeverity() => finding.돛() switch
        {
            global::돛.Finding.ek.돎 => bbCoreMessageSeverity.Warning,
            global::돛.Finding.ek.돛 => bbCoreMessageSeverity.Fault,
            global::돛.Finding.ek.돇 => bbCoreMessageSeverity.Offence,
            _ => bbCoreMessageSeverity.Felony,
        };

        public override List<bbLocParam> GetParams() => finding.뎔();

        public override string GetLawCode() => finding.돖();
    }

    /// <summary>A period of the driver's employment no record documents (a missing weekly rest's gap).</summary>
    internal class bbCoreMessageUndocumented : bbCoreMessage
    {
        public override string GetCode() => nameof(bbCoreMessageUndocumented);

        public override bbCoreMessageType GetMessageType() => bbCoreMessageType.Info;

        public override bbCoreMessageClass GetClass() => bbCoreMessageClass.WeeklyRest;

        public override bbCoreMessageSeverity GetSeverity() => bbCoreMessageSeverity.Warning;
    }
}
