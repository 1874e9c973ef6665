using lornerex.App.Localization;

namespace 돛
{
    /// <summary>
    /// Marks a finding class the evaluation reports (attribute on the finding types).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    internal sealed class ReportedFindingAttribute : Attribute
    {
    }

    /// <summary>
    /// Base of every finding an evaluation reports: the interval it covers, the limit and the value
    /// measured, the text parameters, the findings it is built from, and the norm, severity,
    /// category and kind each finding type gives.
    /// </summary>
    internal abstract class Finding
    {
        /// <summary>Severity grade of a finding.</summary>
        public enum ek { 돎, 돛, 돇, 돖, 덷 }

        /// <summary>Category of a finding.</summary>
        public enum ej { 돇, 덷, 돎, 돛, 돖 }

        /// <summary>Kind of a finding.</summary>
        public enum el { 돇, 돎, 돛, 돖, 돏, 돀, 뎙, 뎡, 뎜, 뎛, 덵 }

        private DateTime begin;
        private DateTime end;
        private double limit;
        private double value;
        private readonly List<bbLocParam> parameters = new();

        private long id;
        private string note = "";
        private Finding parent;
        private bool enabled = true;

        /// <summary>The findings this one is built from.</summary>
        protected internal readonly GtaList ckx = new();

        /// <summary>The comment attached to the finding type, or null.</summary>
        protected internal FindingComment ckq;

        /// <summary>Minutes of the interval the finding covers.</summary>
        public double 뎺() => (덹() - 뎳()).TotalMinutes;

        /// <summary>Description of the finding.</summary>
        public virtual string 돔() => ToString();

        /// <summary>Stored id of the finding.</summary>
        public void 덷(long value) => id = value;

        /// <summary>Note of the finding.</summary>
        public void 돎(string value) => note = value;

        /// <summary>The group finding this one is listed under, or null.</summary>
        public Finding 뎽() => parent;

        public void 덷(Finding group) => parent = group;

        private bool escalated;
        private bool keepMembers;

        /// <summary>Whether a group finding holds a violation of its own rank (it then stands for its members).</summary>
        public bool 돬() => escalated;

        public void 덷(bool value) => escalated = value;

        /// <summary>Whether a group finding keeps its lesser members listed.</summary>
        public bool 델() => keepMembers;

        public void 돎(bool value) => keepMembers = value;

        /// <summary>Whether the finding is taken into the result.</summary>
        public bool 돝() => enabled;

        /// <summary>Whether the finding is of a highlighted grade (the two highest).</summary>
        public bool 뎧() => 돛() == ek.덷 || 돛() == ek.돖;

        /// <summary>Start of the interval the finding covers.</summary>
        public DateTime 뎳() => begin;

        public void 덷(DateTime time) => begin = time;

        /// <summary>End of the interval the finding covers.</summary>
        public DateTime 덹() => end;

        public void 돎(DateTime time) => end = time;

        /// <summary>The limit and the value measured against it.</summary>
        public void 덷(double limitValue, double measured)
        {
            limit = limitValue;
            value = measured;
        }

        /// <summary>Parameters of the finding's text.</summary>
        public List<bbLocParam> 뎔() => parameters;

        /// <summary>The finding's text.</summary>
        public abstract bbLoc 덳();

        /// <summary>Severity grade.</summary>
        public abstract ek 돛();

        /// <summary>Category.</summary>
        public abstract ej 덷();

        /// <summary>Kind.</summary>
        public virtual el 돎() => el.돇;

        /// <summary>Hidden code of the finding.</summary>
        public abstract string 돇();

        /// <summary>Hidden reference of the legal provision.</summary>
        public abstract string 돖();

        /// <summary>Hidden note of the finding.</summary>
        public virtual string 뎜() => "";

        /// <summary>Name of the norm the finding belongs to.</summary>
        public virtual string 뎛() => "";

        /// <summary>Hidden key of the norm.</summary>
        public virtual string 돏() => "";

        public virtual string 돀() => "";

        /// <summary>Date from which the norm applies.</summary>
        public virtual DateTime 뎡() => DateTime.MinValue;

        /// <summary>Date until which the finding type applies.</summary>
        public virtual DateTime 뎙() => DateTime.MaxValue;

        /// <summary>Code the finding type is looked up by: its hidden code.</summary>
        public virtual string 돢() => 돇();

        /// <summary>The interval the finding covers.</summary>
        public global::돎.Span 돤() => new global::돎.Span(뎳(), 덹());

        /// <summary>Name a finding type that carries its own name is listed under (see 뎛()).</summary>
        protected internal string ckp = "";

        /// <summary>Original text of a finding type that carries its own text (none here).</summary>
        public virtual string 뎫() => "";

        /// <summary>The finding's text in the language (null: the current one) with its parameters.</summary>
        protected string 덷(string language) => 덳().GetText(language, 뎔());

        /// <summary>Further display texts of the finding type: short name, description, prefix and title.</summary>
        public virtual string 뎚() => "";

        public virtual string 덵() => "";

        public virtual string 뎓() => "";

        public virtual string 돒() => "";
    }
}
