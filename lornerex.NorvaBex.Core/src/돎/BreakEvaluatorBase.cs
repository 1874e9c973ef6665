/*
 * Runs a break evaluation over one period. The period's entries are copied into a working list,
 * cut at each span boundary and recoded by a subclass predicate, then walked with a mutable cursor
 * state. Subclasses supply how much each entry adds, which break lengths to record and the final
 * processing. Snapshots of the cursor let the walk rewind to an earlier index and replay.
 * Confirmed copies have their breaks merged into the result, optionally trimmed first by the
 * 45/15-minute split helpers.
 */
using System;
using System.Collections.Generic;
using 돛;
using 돖;

namespace 돎
{
    abstract class BreakEvaluatorBase
    {
        /// <summary>
        /// Predicate on an entry's code and on whether the entry starts inside a span; true recodes
        /// the entry to d.hb.뎚뎽().
        /// </summary>
        protected abstract bool 덷(string 작업코드, bool 시작부);
        /// <summary>
        /// Amount the entry adds to the running total, used only when positive; the out flag
        /// decides between saving or discarding snapshots and rewinding to one.
        /// </summary>
        protected abstract double 덷(global::돛.EvaluationData 일단위자료, ea 일단위분석결과, ActivityEntry 현재로그항목, out bool 강우의종료);
        /// <summary>
        /// Break length to record, plus the split and close flags; called only for a 뎚뎽-coded entry
        /// while the total is positive, or for an entry whose 뎙() is true.
        /// </summary>
        protected abstract double 덷(ea 일단위분석결과, double 금일강우량, bool 강우의종료, out bool 벌어짐, out bool 소진);
        protected abstract void 덷(DriverEvaluation 구간정보, global::돛.Norm 기록, global::돛.EvaluationData 일단위자료, ea 일단위분석결과);

        /// <summary>
        /// Divides 전체분 minutes between an adjacent front span and back span through their length
        /// setters. With 뒤우선 set and a back span already reaching 전체분, the back takes all of it and
        /// the front drops to zero. A pair shorter than 전체분 in total is left untouched. Otherwise
        /// the front gets 최소분 and the back the rest, unless the back is shorter; then the back
        /// keeps its own length and the front takes the remainder. Front 35 and back 20 give 25 and
        /// 20; front 20 and back 40 give 15 and 30.
        /// </summary>
        public static void 덷(Span 앞구간, Span 뒤구간, double 전체분 = 45d, double 최소분 = 15d, bool 뒤우선 = true)
        {
            double 앞길이 = 앞구간.돛();
            double 뒤길이 = 뒤구간.돛();
            if (뒤우선 && 뒤구간.돛() >= 전체분)
            {
                앞구간.돎(0d);
                뒤구간.돎(전체분);
                return;
            }
            if (앞길이 + 뒤길이 < 전체분)
            {
                return;
            }
            double 앞부분 = Math.Max(최소분, Math.Min(최소분, 앞길이));
            double 뒷부분 = 전체분 - 앞부분;
            if (뒷부분 > 뒤길이)
            {
                뒷부분 = 뒤길이;
                앞부분 = 전체분 - 뒷부분;
                if (앞부분 > 앞길이 || 앞부분 < 최소분)
                {
                    앞부분 = Math.Max(최소분, Math.Min(전체분 - 뒤길이, 앞길이));
                    뒷부분 = Math.Min(뒤길이, 전체분 - 앞부분);
                }
            }
            앞구간.돎(앞부분);
            뒤구간.돎(뒷부분);
        }

        /// <summary>
        /// Reduces a span set to at most two spans. A single first span is cut to 최대길이 minutes.
        /// Otherwise the first span and the first of the remaining spans, read after 돎(false),
        /// become a back/front pair split with fixed 45 and 15 minutes and back priority. All other
        /// spans are dropped, and the front is re-added only if it keeps a positive length.
        /// </summary>
        protected void 덷(SpanSet 적설구간, int 최대길이 = 45)
        {
            if (적설구간.덷().Count == 0) return;

            적설구간.돛(false);

            Span 돗구 = 적설구간.덷()[0];

            if (적설구간.덷().Count == 1)
            {
                if (돗구.돛() > 최대길이)
                {
                    돗구.돎(최대길이);
                }
                return;
            }

            적설구간.덷().Remove(돗구);

            적설구간.돎(false);
            Span 늘수면 = 적설구간.덷()[0];

            적설구간.덷().Clear();
            덷(늘수면, 돗구, 45, 15, true);

            if (늘수면.돛() > 0)
                적설구간.덷().Add(늘수면);

            적설구간.덷().Add(돗구);
        }
        /// <summary>
        /// Overridable hook, called for each confirmed state flagged 분할필요 when results are
        /// collected.
        /// </summary>
        protected virtual void 덷(SpanSet 적설구간)
        {
            this.덷(적설구간, 45);
        }

        /// <summary>
        /// Closes the current stretch unless nothing has accumulated. It runs the optional subclass
        /// processing, confirms a copy of the state, then resets the state for the next stretch.
        /// The copy is taken before the reset, so the reset does not alter it.
        /// </summary>
        protected void 덷(DriverEvaluation 구간정보, global::돛.Norm 기록, global::돛.EvaluationData 일단위자료, StateSnapshots 분할기록, ea 상태, bool 처리여부)
        {
            if (상태.돖() <= 0)
            {
                return;
            }
            if (처리여부)
            {
                this.덷(구간정보, 기록, 일단위자료, 상태);
            }
            분할기록.돇(상태);
            상태.뎛().뎜();
            상태.덷((ActivityEntry)null);
            상태.돎(0d);
            상태.돎((ActivityEntry)null);
            상태.덷(0d);
        }

        /// <summary>
        /// Entries from the one at 주기간.덷() through the one at 주기간.돤() are copied into a new list,
        /// and each is flagged when coded d.hb.뎚뎴(). If either bound has no entry, an empty list is
        /// returned.
        /// </summary>
        protected 돖.EvaluationActivityList 덷(DriverEvaluation 구간정보, global::돛.EvaluationData 일단위자료, global::돛.EvaluationDay 주기간)
        {
            돖.EvaluationActivityList 로그 = new 돖.EvaluationActivityList();
            ActivityEntry 멈춤로그 = 일단위자료.돎().덷(주기간.덷(), true);
            ActivityEntry 다음로그 = 일단위자료.돎().덷(주기간.돤(), true);

            if (멈춤로그 == null || 다음로그 == null)
            {
                return 로그;
            }

            int 시작색인 = 일단위자료.돎().IndexOf((ChangePoint)멈춤로그);
            int 끝색인 = 일단위자료.돎().IndexOf((ChangePoint)다음로그);
            for (int i = 시작색인; i <= 끝색인; i++)
            {
                ActivityEntry 이로그 = 일단위자료.돎().돎(i).덷(로그);
                이로그.돎(((ChangePoint)이로그).돎() == d.hb.뎚뎴());
                로그.덷(이로그);
            }
            // Each span start and end becomes an entry boundary, so the in-span test below sees
            // whole entries.
            foreach (Span 구간 in 구간정보.돖().덷())
            {
                덷(로그, 구간.chn);
                덷(로그, 구간.cho);
            }
            로그.돛();
            foreach (ActivityEntry 가지 in 로그)
            {
                if (this.덷(((ChangePoint)가지).돎(), 덷(구간정보, ((ChangePoint)가지).덷())))
                {
                    ((ChangePoint)가지).덷(d.hb.뎚뎽());
                }
            }
            로그.덷(true, true, false, 0, d.hb.뎚뎽());
            return 로그;
        }

        /// <summary>
        /// Adds a copy of the entry found at 시각, with the copy's start moved to 시각. Nothing is
        /// added when no entry is found or the found entry ends at or before 시각.
        /// </summary>
        private static void 덷(돖.EvaluationActivityList 로그, DateTime 시각)
        {
            ActivityEntry 찾은항목 = 로그.덷(시각, false);
            if (찾은항목 == null || ((ChangePoint)찾은항목).돛() <= 시각)
            {
                return;
            }
            ActivityEntry 새항목 = 찾은항목.덷(로그);
            ((ChangePoint)새항목).덷(시각);
            로그.덷(새항목);
        }

        /// <summary>
        /// The start is included and the end excluded: for a span from 10:00 to 10:30, 10:00 is
        /// inside and 10:30 is not.
        /// </summary>
        private static bool 덷(DriverEvaluation 구간정보, DateTime 시각)
        {
            foreach (Span 구간 in 구간정보.돖().덷())
            {
                if (구간.chn <= 시각 && 시각 < 구간.cho)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 상태.덷() is the cursor into the list and advances once per pass. Restoring a snapshot
        /// replaces the state, which moves the cursor back to that snapshot's index and replays the
        /// entries after it. chh marks that index used, so the same snapshot is not chosen twice.
        /// Confirmed states are written to 결과 at the end.
        /// </summary>
        public void 덷(DriverEvaluation 구간정보, global::돛.Norm 기록, global::돛.EvaluationData 일단위자료, CountedBreaks 결과, global::돛.EvaluationDay 주기간, bool 시작조건)
        {
            돖.EvaluationActivityList 로그목록 = this.덷(구간정보, 일단위자료, 주기간);
            ActivityEntry 현재항목 = null;
            StateSnapshots 분할기록 = new StateSnapshots();
            ea 상태 = new ea();
            상태.덷(주기간.돖());
            상태.돎(시작조건);
            상태.덷(0);
            while (상태.덷() < 로그목록.Count)
            {
                현재항목 = 로그목록.돎(상태.덷());
                bool 끝남;
                double 추가량 = this.덷(일단위자료, 상태, 현재항목, out 끝남);
                if (추가량 > 0)
                {
                    상태.돎(상태.돖() + 추가량);
                    if (상태.뎙() == null)
                    {
                        상태.덷(현재항목);
                    }
                    상태.돎(현재항목);
                }
                bool 분할필요 = false;
                bool 종료필요 = false;
                if (((ChangePoint)현재항목).돎() == d.hb.뎚뎽() && 상태.돖() > 0 || 현재항목.뎙())
                {
                    double 구간길이 = this.덷(상태, ((ChangePoint)현재항목).돖(), 현재항목.뎙(), out 분할필요, out 종료필요);
                    if (구간길이 > 0)
                    {
                        상태.뎛().덷(new CountedBreak(((ChangePoint)현재항목).덷(), 구간길이, 현재항목.돛()));
                    }
                }
                if (현재항목.뎙())
                {
                    종료필요 = true;
                }
                상태.돛(분할필요);
                상태.돇(종료필요);
                // Closing without 끝남 discards all snapshots and confirms the current state.
                // Otherwise, for closing or splitting, the newest unused snapshot is restored,
                // else the oldest, and only when no snapshots exist is the current state confirmed
                // with subclass processing. Splitting without 끝남 only saves a snapshot.
                if (분할필요 || 종료필요)
                {
                    if (종료필요)
                    {
                        if (!끝남)
                        {
                            분할기록.돖();
                            this.덷(구간정보, 기록, 일단위자료, 분할기록, 상태, false);
                        }
                        else if (분할기록.덷())
                        {
                            상태 = 분할기록.chh();
                            this.덷(구간정보, 기록, 일단위자료, 분할기록, 상태, false);
                        }
                        else if (분할기록.돛())
                        {
                            상태 = 분할기록.돇();
                            this.덷(구간정보, 기록, 일단위자료, 분할기록, 상태, false);
                        }
                        else
                        {
                            this.덷(구간정보, 기록, 일단위자료, 분할기록, 상태, true);
                        }
                    }
                    else if (!끝남)
                    {
                        분할기록.덷(상태);
                    }
                    else if (분할기록.덷())
                    {
                        상태 = 분할기록.chh();
                        this.덷(구간정보, 기록, 일단위자료, 분할기록, 상태, false);
                    }
                    else if (분할기록.돛())
                    {
                        상태 = 분할기록.돇();
                        this.덷(구간정보, 기록, 일단위자료, 분할기록, 상태, false);
                    }
                    else
                    {
                        this.덷(구간정보, 기록, 일단위자료, 분할기록, 상태, true);
                    }
                }
                상태.덷(상태.덷() + 1);
            }
            분할기록.덷(this, 일단위자료, 결과);
        }

        protected class ea
        {
            int 색인;
            bool 시작조건;
            bool 진행조건;
            double 보조값;
            double 누적값;
            bool 분할필요;
            bool 종료필요;
            ActivityEntry 첫항목;
            ActivityEntry 끝항목;
            SpanSet 구간 = new SpanSet();

            public int 덷() { return 색인; }
            public void 덷(int 값) { 색인 = 값; }

            public bool 돎() { return 시작조건; }
            public void 덷(bool 값) { 시작조건 = 값; }

            public bool 돛() { return 진행조건; }
            public void 돎(bool 값) { 진행조건 = 값; }

            public double 돇() { return 보조값; }
            public void 덷(double 값) { 보조값 = 값; }

            public double 돖() { return 누적값; }
            public void 돎(double 값) { 누적값 = 값; }

            public bool 뎜() { return 분할필요; }
            public void 돛(bool 값) { 분할필요 = 값; }

            public bool 뎡() { return 종료필요; }
            public void 돇(bool 값) { 종료필요 = 값; }

            public ActivityEntry 뎙() { return 첫항목; }
            public void 덷(ActivityEntry 값) { 첫항목 = 값; }

            public ActivityEntry 덳() { return 끝항목; }
            public void 돎(ActivityEntry 값) { 끝항목 = 값; }

            public SpanSet 뎛() { return 구간; }
            public void 덷(SpanSet 값) { 구간 = 값; }

            /// <summary>
            /// Breaks are recreated, so later changes to the original's break list stay out of the
            /// copy. Entries are shared, and 보조값 is not carried, so it is 0 in the copy.
            /// </summary>
            public ea 돏()
            {
                ea 복사본 = new ea();
                복사본.색인 = 색인;
                복사본.시작조건 = 시작조건;
                복사본.진행조건 = 진행조건;
                복사본.누적값 = 누적값;
                복사본.첫항목 = 첫항목;
                복사본.끝항목 = 끝항목;
                복사본.분할필요 = 분할필요;
                복사본.종료필요 = 종료필요;
                foreach (CountedBreak 가지 in 구간.덷())
                {
                    복사본.뎛().덷(new CountedBreak(가지.chn, 가지.돛(), 가지.돎()));
                }
                return 복사본;
            }
        }

        /// <summary>
        /// Each confirmed add or restore first drops confirmed states at or after its index, so
        /// confirmed indices stay strictly increasing.
        /// </summary>
        protected class StateSnapshots
        {
            List<ea> 후보목록 = new List<ea>();
            List<int> 사용된색인 = new List<int>();
            List<ea> 확정목록 = new List<ea>();

            public void 덷(ea 상태)
            {
                후보목록.Add(상태.돏());
            }

            bool 사용됨(ea 상태)
            {
                return 사용된색인.IndexOf(상태.덷()) != -1;
            }

            public bool 덷()
            {
                for (int i = 후보목록.Count - 1; i >= 0; i--)
                {
                    ea 후보 = 후보목록[i];
                    if (!사용됨(후보))
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Restores the newest unrestored candidate: marks its index used, drops it together
            /// with all later candidates and any confirmed states at or after its index, and
            /// returns a copy. Throws when no candidate qualifies, so callers check 덷() first.
            /// </summary>
            public ea chh()
            {
                for (int i = 후보목록.Count - 1; i >= 0; i--)
                {
                    ea 후보 = 후보목록[i];
                    if (!사용됨(후보))
                    {
                        사용된색인.Add(후보.덷());
                        후보목록.RemoveRange(i, 후보목록.Count - i);
                        this.돛(후보);
                        return 후보.돏();
                    }
                }
                throw new Exception(d.hb.돔돈());
            }

            public bool 돛()
            {
                return 후보목록.Count > 0;
            }

            /// <summary>
            /// Returns the oldest candidate itself, not a copy, after dropping confirmed states at
            /// or after its index and clearing all candidates and used marks; throws when the list
            /// is empty.
            /// </summary>
            public ea 돇()
            {
                if (후보목록.Count <= 0)
                {
                    throw new Exception(d.hb.돔뎦());
                }
                ea 첫후보 = 후보목록[0];
                this.돛(첫후보);
                this.돖();
                return 첫후보;
            }

            public void 돖()
            {
                후보목록.Clear();
                사용된색인.Clear();
            }

            public void 돛(ea 상태)
            {
                int 색인 = 0;
                while (색인 < 확정목록.Count)
                {
                    if (확정목록[색인].덷() >= 상태.덷())
                    {
                        확정목록.RemoveAt(색인);
                    }
                    else
                    {
                        색인++;
                    }
                }
            }

            public void 돇(ea 상태)
            {
                this.돛(상태);
                확정목록.Add(상태.돏());
            }

            public void 덷(BreakEvaluatorBase 처리기, global::돛.EvaluationData 일단위자료, CountedBreaks 결과)
            {
                foreach (ea 상태 in 확정목록)
                {
                    if (상태.뎜())
                    {
                        처리기.덷(상태.뎛());
                    }
                    ((SpanSet)결과).덷(상태.뎛());
                }
            }
        }
    }
}
