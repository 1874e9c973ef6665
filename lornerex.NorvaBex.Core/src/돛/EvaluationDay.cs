namespace 돛
{
    /// <summary>
    /// A day of an evaluation (the first commit's Day): a duty period from its first activity (덷(),
    /// the Day's Date) to the start of the next one (cjb(), its End), with the daily rest its norm found (뎽()) and whether it was driven by a
    /// crew (돖()).
    /// </summary>
    internal class EvaluationDay : global::NorvaBex.Core.Day
    {
        private readonly EvaluationData 소유자;

        private bool 다인승무;

        private bool 휴무;

        public EvaluationDay(EvaluationData 자료, DateTime 시작) : base(자료, 시작)
        {
            소유자 = 자료;
            End = 시작;
        }

        /// <summary>Start of the duty period.</summary>
        public DateTime 덷() => Date;

        /// <summary>End of the day: where the next duty period starts.</summary>
        public DateTime cjb() => End;

        public void cjb(DateTime 시각) => End = 시각;

        /// <summary>Whether the day was driven with more than one driver.</summary>
        public bool 돖() => 다인승무;

        public void cjb(bool 값) => 다인승무 = 값;

        /// <summary>Whether the day is left out of the per-day checks (a day copied from another norm's days).</summary>
        public bool 뎺() => 휴무;

        public void 덷(bool bl) => 휴무 = bl;

        /// <summary>The daily rest runs the norm found for the day (the Day's Steps).</summary>
        public global::돎.EntryRunList 뎽() => Steps;

        /// <summary>
        /// Keeps the daily rest the norm found and marks its entries with the daily-rest code, the
        /// code the per-day rest sums count and later day searches pass over (Day.SetSteps).
        /// </summary>
        public void 덷(global::돎.EntryRunList 휴식값) => SetSteps(휴식값);

        /// <summary>End of the duty: where the daily rest (its latest run) starts, or the day's end (Day.FirstStepStart).</summary>
        public DateTime 돤() => FirstStepStart;

        /// <summary>The daily rest: its latest run as far as the norm's search window reached.</summary>
        public global::돎.Span 델() => new global::돎.Span(돤(), Steps.뎡()?.덷() ?? 0d);

        /// <summary>The whole rest from the end of the duty to the next duty period.</summary>
        public global::돎.Span 돬() => new global::돎.Span(돤(), End);

        /// <summary>Start of that rest.</summary>
        public DateTime 뎔() => 돬().chn;

        /// <summary>Minutes of that rest.</summary>
        public double 뎳() => 돬().돛();

        /// <summary>End of the 24 hours from the start, the window the daily-rest checks read.</summary>
        public DateTime 돛() => Date.AddHours(24);

        private bool 단축휴식;

        /// <summary>Whether the rest within those 24 hours was a reduced one (set by the norm's check).</summary>
        public bool 뎡() => 단축휴식;

        public void 돇(bool 값) => 단축휴식 = 값;

        /// <summary>Whether the day runs to the end of the recorded activities.</summary>
        public bool 덿() => End >= ((global::돎.ChangePointList)소유자.돎()).돎();

        // The per-day values the 561 norm sets once the days are built (돖.Norm561_2017.덷(DriverEvaluation, EvaluationData, EvaluationDay)) and its
        // checks read: duty, rest within 24/25/30 hours, whether the whole day ran under the
        // irregular variant, the day's driving, the smaller of 뎚() and 뎙() and the part of 뎚()
        // over 뎙() (which 뎴() replaces by the driving the day may run over to reach a weekly rest).
        private double 근무분;
        private double 휴식24;
        private double 휴식25;
        private double 휴식30;
        private bool 변형일;
        private double 운전분;
        private double 일운전분;
        private double 인정운전분;

        /// <summary>Minutes of the duty: from the first activity to where the daily rest starts.</summary>
        public double 덹() => global::돎.EvaluationTime.덷(Date, 돤());

        /// <summary>Duty minutes as set for the checks.</summary>
        public double 돀() => 근무분;

        public void 돇(double 값) => 근무분 = 값;

        /// <summary>Rest minutes within 24 hours of the start.</summary>
        public double 뎚() => 휴식24;

        public void 돖(double 값) => 휴식24 = 값;

        /// <summary>Rest minutes within 25 hours of the start.</summary>
        public double 뎓() => 휴식25;

        public void 뎜(double 값) => 휴식25 = 값;

        public void 뎡(double 값) => 휴식30 = 값;

        /// <summary>Whether the whole day ran under the norm's irregular variant.</summary>
        public bool 뎜() => 변형일;

        public void 돛(bool 값) => 변형일 = 값;

        /// <summary>Driving minutes of the day.</summary>
        public double 뎙() => 운전분;

        public void 뎙(double 값) => 운전분 = 값;

        /// <summary>Driving minutes of the day the daily and weekly checks count.</summary>
        public double 돒() => 일운전분;

        public void 뎛(double 값) => 일운전분 = 값;

        /// <summary>The smaller of 뎚() and 뎙(), as the norm sets it when the day is built.</summary>
        public double 독() => 인정운전분;

        public void cjb(double 값) => 인정운전분 = 값;

        /// <summary>
        /// The driving the day may run over to reach a weekly rest, as 뎴() sets it (the Day's
        /// BreakMinutes; the norm sets it first, when the day is built, to the part of 뎚() over 뎙()).
        /// </summary>
        public double 돔() => BreakMinutes;

        public void 돛(double 값) => BreakMinutes = 값;

        /// <summary>First part of a split daily rest: all the runs but the latest.</summary>
        public double 덳() => Steps.뎚() - 뎛();

        /// <summary>Latest part of a split daily rest.</summary>
        public double 뎛() => Steps.뎡()?.덷() ?? 0d;

        /// <summary>Minutes of the codes within the day.</summary>
        public double 덷(string[] 코드들) => 합계(End, 코드들);

        /// <summary>Minutes of the codes within 24 hours of the start, up to the next day's start.</summary>
        public double cjb(string[] 코드들) => 합계(Date.AddHours(24), 코드들);

        /// <summary>The same within 25 hours.</summary>
        public double 돛(string[] 코드들) => 합계(Date.AddHours(25), 코드들);

        /// <summary>The same within 30 hours.</summary>
        public double 돇(string[] 코드들) => 합계(Date.AddHours(30), 코드들);

        private double 합계(DateTime 끝, string[] 코드들)
        {
            EvaluationDay 다음 = 소유자.덳().돎(this);
            if (다음 != null && 다음.덷() < 끝)
            {
                끝 = 다음.덷();
            }
            return 소유자.돎().덷(Date, 끝, 코드들, string.Empty);
        }

        /// <summary>
        /// The driving the day may run over its limits to reach a weekly rest (Day.CalculateBreak, read
        /// as 돔()): none unless the rest after the duty meets a rest period of the evaluation and the
        /// day has driving; else 60 minutes, or 120 when the day's longest rest run reaches 2700 minutes
        /// (none found counts as 2700) and a break of at least 30 minutes ended 60 to 120 minutes before
        /// the last driving ended.
        /// </summary>
        public void 뎴() => CalculateBreak();
    }
}
