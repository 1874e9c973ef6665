using System.Collections.Generic;

namespace 돛
{
    /// <summary>
    /// The data one evaluation runs on (the first commit's EntityData): the driver's activity list and
    /// the weeks it covers. Its rests are the RestPeriods; its weeks and days are lists of the
    /// engine's own types, so EntityData's Weeks (and its Places) stay empty. The four named
    /// period sets are EntityData's four unnamed ones in their order of declaration.
    /// </summary>
    internal partial class EvaluationData : EntityData
    {
        private readonly EvaluationWeekList 주목록 = new EvaluationWeekList();

        private readonly EvaluationDayList 일목록 = new EvaluationDayList();

        public EvaluationData() : this(null)
        {
        }

        /// <summary>The activities the norm evaluates.</summary>
        public global::돖.EvaluationActivityList 돎() => DayRecords;

        /// <summary>The weeks of the evaluated span.</summary>
        public EvaluationWeekList 뎛() => 주목록;

        /// <summary>The days (duty periods) of the evaluated span.</summary>
        public EvaluationDayList 덳() => 일목록;

        /// <summary>The rest periods (weekly rest candidates).</summary>
        public global::돖.EvaluationRestList 돏() => (global::돖.EvaluationRestList)RestPeriods;

        /// <summary>The rest compensations owed and the surplus rest that can cover them.</summary>
        public CompensationPeriodManager 돀() => Extras;

        /// <summary>The breaks the break check counted.</summary>
        public global::돖.CountedBreaks 돛() => Events;

        /// <summary>The night windows the norm gives each day (the directive norms read them as such).</summary>
        public global::돎.SpanSet 돇() => FirstPeriods;

        /// <summary>The periods of an allowed longer gap between weekly rests.</summary>
        public global::돎.SpanSet 뎙() => SecondPeriods;

        /// <summary>Driving left out of the daily and weekly sums.</summary>
        public global::돎.SpanSet 뎜() => ThirdPeriods;

        /// <summary>Driving carried over to the next day.</summary>
        public global::돎.SpanSet 뎡() => FourthPeriods;

        /// <summary>The findings of the norm.</summary>
        public GtaList 뎚() => Alerts;
    }

    /// <summary>The days of an evaluation in time order.</summary>
    internal class EvaluationDayList : List<EvaluationDay>
    {
        /// <summary>The days that start within [시작, 끝) (the first commit's DayList.GetStartingBetween): between two rests, the last runs into the later one.</summary>
        public EvaluationDay[] 덷(DateTime 시작, DateTime 끝) => 돎(시작, 끝);

        /// <summary>The days that start within [시작, 끝).</summary>
        public EvaluationDay[] 돎(DateTime 시작, DateTime 끝) => FindAll(일 => 일.덷() >= 시작 && 일.덷() < 끝).ToArray();

        /// <summary>The day after the given one, or null.</summary>
        public EvaluationDay 돎(EvaluationDay 일)
        {
            int 첨자 = IndexOf(일);
            return 첨자 >= 0 && 첨자 + 1 < Count ? this[첨자 + 1] : null;
        }
    }

    /// <summary>A week of an evaluation (the first commit's Week): from its start (덷()) to its end (돎()).</summary>
    internal partial class EvaluationWeek : Week
    {
        private bool 보상필요;

        private bool 보상됨;

        public EvaluationWeek(DateTime 시작) : base(시작)
        {
        }

        public DateTime 덷() => Start;

        public void 덷(DateTime 시각) => Start = 시각;

        public DateTime 돎() => End;

        public void 돎(DateTime 시각) => End = 시각;

        /// <summary>Whether the week's reduced rest belongs to a pair that needs compensation.</summary>
        public bool 돖() => 보상필요;

        public void 덷(bool 값) => 보상필요 = 값;

        /// <summary>Whether that compensation was found.</summary>
        public bool 돇() => 보상됨;

        public void 돎(bool 값) => 보상됨 = 값;
    }

    /// <summary>The weeks of an evaluation in time order.</summary>
    internal class EvaluationWeekList : List<EvaluationWeek>
    {
        /// <summary>The week the rest is assigned to as its weekly rest, or null.</summary>
        public EvaluationWeek 덷(global::돖.EvaluationRest 휴식) => Find(주 => 주.뎜() == 휴식);

        /// <summary>The week before the given one, or null.</summary>
        public EvaluationWeek 덷(EvaluationWeek 주)
        {
            int 첨자 = IndexOf(주);
            return 첨자 > 0 ? this[첨자 - 1] : null;
        }

        /// <summary>The week after the given one, or null.</summary>
        public EvaluationWeek 돎(EvaluationWeek 주)
        {
            int 첨자 = IndexOf(주);
            return 첨자 >= 0 && 첨자 + 1 < Count ? this[첨자 + 1] : null;
        }
    }
}

namespace 돖
{
    /// <summary>The activity list of an evaluation: ActivityEntry entries as change points of 돎.ChangePointList.</summary>
    internal class EvaluationActivityList : global::돎.ChangePointList
    {
        public new ActivityEntry 덷(DateTime 시각, bool 포함) => base.덷(시각, 포함) as ActivityEntry;

        public new ActivityEntry 돎(DateTime 시각, bool 포함) => base.돎(시각, 포함) as ActivityEntry;

        public ActivityEntry 돎(int 첨자) => this[첨자] as ActivityEntry;

        public new ActivityEntry 돛(global::돎.ChangePoint 구간) => base.돛(구간) as ActivityEntry;

        /// <summary>The entries that start within [시작, 끝).</summary>
        public ActivityEntry[] 돎(DateTime 시작, DateTime 끝) => FindAll(구간 => 구간.덷() >= 시작 && 구간.덷() < 끝).ConvertAll(구간 => 구간 as ActivityEntry).ToArray();

        protected override global::돎.ChangePoint 돛(DateTime 시작, string 구간코드) => new ActivityEntry(this, 시작, 시작, 구간코드);

        /// <summary>A copy whose parts are copies bound to it.</summary>
        public new EvaluationActivityList 덷()
        {
            EvaluationActivityList 복사본 = new EvaluationActivityList();
            foreach (ActivityEntry 구간 in this)
            {
                ((global::돎.ChangePointList)복사본).덷(구간.덷(복사본));
            }
            return 복사본;
        }

        /// <summary>
        /// Registers a change to the code at the time, recorded at the given time; an existing change
        /// at that time is kept (bl) or replaced when this record is not older.
        /// </summary>
        public void 덷(DateTime 시각, DateTime 기록, string 구간코드, bool bl)
        {
            ActivityEntry 구간 = base.덷(시각) as ActivityEntry;
            if (구간 != null)
            {
                if (bl)
                {
                    return;
                }
                if (기록 >= 구간.돇())
                {
                    ((global::돎.ChangePoint)구간).덷(구간코드);
                }
                return;
            }
            ((global::돎.ChangePointList)this).덷(new ActivityEntry(this, 시각, 기록, 구간코드));
        }

        /// <summary>The last parts with the code before the time, cut to the given minutes in all.</summary>
        public global::돎.SpanSet 덷(DateTime 시각, string 구간코드, double 분)
        {
            global::돎.SpanSet 구한값 = new global::돎.SpanSet();
            double 남은분 = 분;
            for (int 첨자 = Count - 1; 첨자 >= 0 && 남은분 > 0; 첨자--)
            {
                global::돎.ChangePoint 구간 = this[첨자];
                if (구간.돎() != 구간코드 || 구간.덷() >= 시각)
                {
                    continue;
                }
                DateTime 끝 = 구간.돛() < 시각 ? 구간.돛() : 시각;
                double 길이 = global::돎.EvaluationTime.덷(구간.덷(), 끝);
                if (길이 <= 0)
                {
                    continue;
                }
                double 취함 = 길이 < 남은분 ? 길이 : 남은분;
                구한값.덷(new global::돎.Span(끝.AddMinutes(-취함), 끝));
                남은분 -= 취함;
            }
            return 구한값;
        }

        /// <summary>Sorts, merges neighbours of equal code and drops leading base-code parts.</summary>
        public void 덷(bool 병합) => 덷(병합, true, false, 0, d.hb.돐());

        /// <summary>
        /// Optionally sorts, gives the last part the closing code, turns the two rest codes into the
        /// base code from the index on, and merges neighbours of equal code (dropping leading
        /// base-code parts).
        /// </summary>
        public void 덷(bool 병합, bool 정렬, bool 코드정리, int 시작첨자, string 끝코드)
        {
            if (정렬)
            {
                Sort();
            }
            if (Count > 0 && this[Count - 1].돎() != 끝코드)
            {
                this[Count - 1].덷(끝코드);
            }
            if (코드정리)
            {
                for (int 첨자 = 시작첨자; 첨자 < Count; 첨자++)
                {
                    if (this[첨자].돎() == d.hb.뎚돬() || this[첨자].돎() == d.hb.뎚뎴())
                    {
                        this[첨자].덷(d.hb.돐());
                    }
                }
            }
            if (병합)
            {
                for (int 첨자 = 시작첨자; 첨자 < Count - 1;)
                {
                    if (this[첨자].돎() == this[첨자 + 1].돎())
                    {
                        base.돎(this[첨자 + 1]);
                    }
                    else
                    {
                        첨자++;
                    }
                }
                while (Count > 0 && this[0].돎() == d.hb.돐())
                {
                    base.돎(this[0]);
                }
            }
        }

        /// <summary>Turns the old code into the new one within [시작, 끝], splitting parts at the window's edges.</summary>
        public void 덷(string 이전코드, string 새코드, DateTime 시작, DateTime 끝)
        {
            if (이전코드 == 새코드 || Count == 0 || 끝 < ((global::돎.ChangePointList)this).덷() || 시작 > ((global::돎.ChangePointList)this).돎())
            {
                return;
            }
            ActivityEntry 구간 = 덷(시작, true);
            if (구간 != null)
            {
                if (((global::돎.ChangePoint)구간).돎() == 이전코드)
                {
                    if (((global::돎.ChangePoint)구간).덷() < 시작)
                    {
                        구간 = new ActivityEntry(this, 시작, 구간.돇(), 새코드);
                        ((global::돎.ChangePointList)this).덷(구간);
                    }
                    if (((global::돎.ChangePoint)구간).돛() > 끝)
                    {
                        ActivityEntry 뒤 = new ActivityEntry(this, 끝, 구간.돇(), 이전코드);
                        ((global::돎.ChangePointList)this).덷(뒤);
                    }
                }
            }
            else
            {
                구간 = this[0] as ActivityEntry;
            }
            while (((global::돎.ChangePoint)구간).돛() <= 끝)
            {
                if (((global::돎.ChangePoint)구간).돎() == 이전코드)
                {
                    ((global::돎.ChangePoint)구간).덷(새코드);
                }
                구간 = 구간.뎜();
                if (구간 == null)
                {
                    return;
                }
            }
            if (((global::돎.ChangePoint)구간).덷() < 끝 && ((global::돎.ChangePoint)구간).돎() == 이전코드 && ((global::돎.ChangePoint)구간).돛() > 끝)
            {
                ((global::돎.ChangePointList)this).덷(new ActivityEntry(this, 끝, 구간.돇(), 이전코드));
                ((global::돎.ChangePoint)구간).덷(새코드);
            }
        }

        /// <summary>Sets the code over [시작, 끝], keeping what follows from 끝 on.</summary>
        public void 덷(string 구간코드, DateTime 시작, DateTime 끝)
        {
            if (시작 >= ((global::돎.ChangePointList)this).돎() || 끝 <= ((global::돎.ChangePointList)this).덷())
            {
                return;
            }
            ActivityEntry 처음 = 덷(시작, true);
            ActivityEntry 마지막 = 덷(끝, true);
            if (마지막 == null || 처음 == 마지막)
            {
                return;
            }
            for (int 첨자 = 0; 첨자 < Count;)
            {
                if (this[첨자].덷() >= 시작 && this[첨자].덷() <= 끝)
                {
                    base.덷(첨자);
                }
                else
                {
                    첨자++;
                }
            }
            ((global::돎.ChangePointList)this).덷(new ActivityEntry(this, 시작, DateTime.MinValue, 구간코드));
            ((global::돎.ChangePoint)마지막).덷(끝);
            ((global::돎.ChangePointList)this).덷(마지막);
            덷(true, true, true, 0, d.hb.돐());
        }

        /// <summary>
        /// Minutes of the given codes inside from..to; stretches no entry covers count under the
        /// default code.
        /// </summary>
        public double 덷(DateTime 시작, DateTime 끝, string[] 코드들, string 기본코드)
        {
            Dictionary<string, double> 합계 = new Dictionary<string, double>();
            base.덷(시작, 끝, (합계, 기본코드));
            double 구한값 = 0;
            foreach (string 코드 in 코드들)
            {
                if (합계.TryGetValue(코드, out double 분))
                {
                    구한값 += 분;
                }
            }
            return 구한값;
        }

        /// <summary>Minutes of the given codes inside each span of the set.</summary>
        public double 덷(global::돎.SpanSet 구간들, string[] 코드들, string 기본코드)
        {
            double 구한값 = 0;
            foreach (global::돎.Span 구간 in 구간들.덷())
            {
                구한값 += 덷(구간.chn, 구간.cho, 코드들, 기본코드);
            }
            return 구한값;
        }

        protected override void 덷(global::돎.ChangePoint 구간, TimeSpan 길이, object 대상)
        {
            (Dictionary<string, double> 합계, string 기본코드) = ((Dictionary<string, double>, string))대상;
            string 코드 = 구간 == null ? 기본코드 : 구간.돎();
            합계[코드] = (합계.TryGetValue(코드, out double 분) ? 분 : 0) + global::돎.EvaluationTime.덷(길이);
        }
    }
}
