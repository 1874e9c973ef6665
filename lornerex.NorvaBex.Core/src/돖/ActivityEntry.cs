namespace 돖
{
    /// <summary>
    /// One activity entry of the evaluation's activity list: a change point of 돎.ChangePointList with the time it
    /// was recorded and a mark the evaluators set on entries they have taken into account.
    /// </summary>
    internal class ActivityEntry : global::돎.ChangePoint
    {
        private readonly DateTime 기록시각;

        private bool 표시;

        public ActivityEntry(global::돎.ChangePointList 소유자, DateTime 시작, DateTime 기록, string 구간코드) : base(소유자, 시작, 구간코드)
        {
            기록시각 = 기록;
        }

        public DateTime 돇() => 기록시각;

        /// <summary>A copy of the part bound to the given list.</summary>
        public override ActivityEntry 덷(global::돎.ChangePointList 소유자) => new ActivityEntry(소유자, ((global::돎.ChangePoint)this).덷(), 기록시각, ((global::돎.ChangePoint)this).돎()) { 표시 = 표시 };

        public new bool 돎() => 표시;

        public void 덷(bool 값) => 표시 = 값;

        private bool 강제;

        /// <summary>Whether the entry ends a break block whatever its length (it was recorded as a break).</summary>
        public bool 뎙() => 강제;

        public void 돎(bool 값) => 강제 = 값;

        public new ActivityEntry 뎜() => base.뎜() as ActivityEntry;

        /// <summary>Whether the entry is part of a daily rest (it carries the daily-rest code).</summary>
        public new bool 돛() => ((global::돎.ChangePoint)this).돎() == d.hb.뎚뎴();

        /// <summary>The first part after this one with the code, or null.</summary>
        public new ActivityEntry 덷(string 구간코드)
        {
            for (ActivityEntry 구간 = 뎜(); 구간 != null; 구간 = 구간.뎜())
            {
                if (((global::돎.ChangePoint)구간).돎() == 구간코드)
                {
                    return 구간;
                }
            }
            return null;
        }

        public new ActivityEntry 뎡() => base.뎡() as ActivityEntry;

        /// <summary>
        /// Minutes of this entry that fall inside from..to; the last entry (where the data ends) runs
        /// on, so a rest still going on when the data ends counts up to the window's end.
        /// </summary>
        public double 덷(DateTime 시작, DateTime 끝)
        {
            DateTime s = ((global::돎.ChangePoint)this).덷() > 시작 ? ((global::돎.ChangePoint)this).덷() : 시작;
            DateTime e = 뎜() != null && ((global::돎.ChangePoint)this).돛() < 끝 ? ((global::돎.ChangePoint)this).돛() : 끝;
            return e > s ? global::돎.EvaluationTime.덷(s, e) : 0d;
        }
    }
}
