namespace 돛
{
    /// <summary>
    /// The driver's norm assignments per group (the evaluation context's bzx): the assignment
    /// registry under the names the norms call it by.
    /// </summary>
    internal class NormAssignments : AssignmentRegistry
    {
        /// <summary>Time zone in force for the group at the time.</summary>
        public TimeZoneInfo 덷(string 그룹, DateTime 시각) => GetTimeZone(그룹, 시각);

        /// <summary>Whether the norm entry with the id is assigned in the group at the time.</summary>
        public bool 덷(string 그룹, string 아이디, DateTime 시각) => HasTargetId(그룹, 아이디, 시각);

        /// <summary>Minutes in the window during which the norm entry with the id is assigned.</summary>
        public double 덷(string 그룹, string 아이디, DateTime 시작, DateTime 끝) => SumByTargetId(그룹, 아이디, 시작, 끝);

        /// <summary>Whether a norm entry with the key is assigned in the group at the time.</summary>
        public bool 돎(string 그룹, string 키, DateTime 시각) => HasTargetKey(그룹, 키, 시각);

        /// <summary>Minutes in the window during which a norm entry with the key is assigned.</summary>
        public double 돎(string 그룹, string 키, DateTime 시작, DateTime 끝) => SumByTargetKey(그룹, 키, 시작, 끝);

        /// <summary>The assignment periods of the group within the window.</summary>
        public AssignmentPeriod[] 덷(global::돎.DriverEvaluation 체계, string 그룹, DateTime 시작, DateTime 끝) => GetPeriods(체계, 그룹, 시작, 끝);

        /// <summary>The assignment periods of the group over the recorded span, or over the whole range.</summary>
        public AssignmentPeriod[] 덷(global::돎.DriverEvaluation 체계, string 그룹, bool 전체) => GetPeriods(체계, 그룹, 전체);

        /// <summary>Rebuilds the merged assignments with the driver's activities.</summary>
        public void 덷(ReportedPeriod[] 활동) => Rebuild(활동);
    }

    /// <summary>An assignment of a norm entry from a time on, in a time zone.</summary>
    internal abstract class NormAssignment
    {
        public abstract long 덷();

        public abstract DateTime 돎();

        public abstract NormEntry 돛();

        public abstract string 돇();
    }
}
