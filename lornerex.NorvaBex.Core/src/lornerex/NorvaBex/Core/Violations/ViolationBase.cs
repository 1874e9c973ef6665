using lornerex.App.Localization;
using lornerex.NorvaBex.Core.Evaluation;

namespace lornerex.NorvaBex.Core.Evaluation
{
    /// <summary>
    /// Grades and kinds a violation type is described by.
    /// </summary>
    internal static class ViolationInfo
    {
        public enum SeverityLevel { Minor, Serious, MostSerious }

        public enum DetectionKind { Manual, Automatic }

        public enum PeriodKind { Instant, DateRange }
    }
}

namespace lornerex.NorvaBex.Core.Legal
{
    /// <summary>
    /// Citations of the legal provisions the violation types name; the texts are not in the
    /// sources, so each returns its own name.
    /// </summary>
    internal static class LegalProvisions
    {
        public static string Provision01() => nameof(Provision01);
        public static string Provision02() => nameof(Provision02);
        public static string Provision03() => nameof(Provision03);
        public static string Provision04() => nameof(Provision04);
        public static string Provision05() => nameof(Provision05);
        public static string Provision06() => nameof(Provision06);
        public static string Provision07() => nameof(Provision07);
        public static string Provision08() => nameof(Provision08);
        public static string Provision09() => nameof(Provision09);
        public static string Provision10() => nameof(Provision10);
        public static string Provision11() => nameof(Provision11);
        public static string Provision12() => nameof(Provision12);
        public static string Provision13() => nameof(Provision13);
        public static string Provision14() => nameof(Provision14);
        public static string Provision15() => nameof(Provision15);
        public static string Provision16() => nameof(Provision16);
        public static string Provision17() => nameof(Provision17);
        public static string Provision18() => nameof(Provision18);
    }
}

namespace lornerex.NorvaBex.Core.Violations
{
    /// <summary>
    /// Marks a class as a violation type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    internal sealed class ViolationTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// Base of a violation type: its message, severity, how it is detected, the provisions it
    /// breaks and is fined under, and the date from which it applies.
    /// </summary>
    internal abstract class ViolationBase
    {
        public abstract bbLoc Message { get; }

        public abstract ViolationInfo.SeverityLevel Severity { get; }

        public abstract ViolationInfo.DetectionKind Detection { get; }

        public abstract string LegalProvision { get; }

        public abstract string PenaltyProvision { get; }

        public virtual ViolationInfo.PeriodKind Period => ViolationInfo.PeriodKind.Instant;

        public virtual DateTime ValidFrom => DateTime.MinValue;

        /// <summary>The interval an instance covers when its period kind is DateRange.</summary>
        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }

        /// <summary>Parameters of the message text.</summary>
        public List<bbLocParam> Parameters { get; } = new();
    }
}
