using System.Collections.Generic;

namespace 돎
{
    /// <summary>
    /// A change point of a ChangePointList: from its start the code applies until the next part starts.
    /// </summary>
    internal class ChangePoint : IComparable
    {
        public ChangePointList chv;

        private DateTime 시작시각;

        private string 코드;

        public ChangePoint(ChangePointList 소유자, DateTime 시작, string 구간코드)
        {
            chv = 소유자;
            시작시각 = 시작;
            코드 = 구간코드;
        }

        public DateTime 덷() => 시작시각;

        public void 덷(DateTime 시각) => 시작시각 = 시각;

        public string 돎() => 코드;

        public void 덷(string 구간코드) => 코드 = 구간코드;

        /// <summary>The next part of the owner list, or null.</summary>
        public ChangePoint 뎜() => chv?.돛(this);

        /// <summary>The previous part of the owner list, or null.</summary>
        public ChangePoint 뎡() => chv?.돇(this);

        /// <summary>The end: the start of the next part; the last part ends where it starts.</summary>
        public DateTime 돛() => 뎜()?.덷() ?? 시작시각;

        /// <summary>Minutes from the start to the end.</summary>
        public double 돖() => EvaluationTime.덷(시작시각, 돛());

        public int CompareTo(object 다른) => 시작시각.CompareTo(((ChangePoint)다른).시작시각);

        /// <summary>A copy of the part bound to the given list.</summary>
        public virtual ChangePoint 덷(ChangePointList 소유자) => new ChangePoint(소유자, 시작시각, 코드);
    }

    /// <summary>
    /// A time-ordered list of change points; it starts at the first part and ends at the last.
    /// </summary>
    internal class ChangePointList : List<ChangePoint>
    {
        public DateTime 덷() => Count == 0 ? DateTime.MinValue : this[0].덷();

        public DateTime 돎() => Count == 0 ? DateTime.MinValue : this[Count - 1].덷();

        public void 덷(int 첨자) => RemoveAt(첨자);

        public void 돎(ChangePoint 구간) => Remove(구간);

        public void 덷(int 첨자, ChangePoint 구간)
        {
            구간.chv = this;
            Insert(첨자, 구간);
        }

        /// <summary>Adds the part after every part that starts at or before it.</summary>
        public void 덷(ChangePoint 구간)
        {
            int 첨자 = Count;
            while (첨자 > 0 && this[첨자 - 1].덷() > 구간.덷())
            {
                첨자--;
            }
            덷(첨자, 구간);
        }

        /// <summary>Sorts the parts by start and binds them to this list.</summary>
        public void 돛()
        {
            Sort();
            foreach (ChangePoint 구간 in this)
            {
                구간.chv = this;
            }
        }

        /// <summary>The part that starts exactly at the time, or null.</summary>
        public ChangePoint 덷(DateTime 시각) => Find(구간 => 구간.덷() == 시각);

        public ChangePoint 돛(ChangePoint 구간)
        {
            int 첨자 = IndexOf(구간);
            return 첨자 >= 0 && 첨자 + 1 < Count ? this[첨자 + 1] : null;
        }

        public ChangePoint 돇(ChangePoint 구간)
        {
            int 첨자 = IndexOf(구간);
            return 첨자 > 0 ? this[첨자 - 1] : null;
        }

        /// <summary>The last part, or null.</summary>
        public ChangePoint 돇() => Count == 0 ? null : this[Count - 1];

        /// <summary>The part in force at the time: the last that starts before it (or at it, if 포함).</summary>
        public ChangePoint 덷(DateTime 시각, bool 포함) => FindLast(구간 => 구간.덷() < 시각 || (포함 && 구간.덷() == 시각));

        /// <summary>The first part that starts after the time (or at it, if 포함).</summary>
        public ChangePoint 돎(DateTime 시각, bool 포함) => Find(구간 => 구간.덷() > 시각 || (포함 && 구간.덷() == 시각));

        /// <summary>A new part of the list's kind.</summary>
        protected virtual ChangePoint 돛(DateTime 시작, string 구간코드) => new ChangePoint(this, 시작, 구간코드);

        /// <summary>
        /// Cuts the list to [시작, 끝): the part in force at the start is moved to it, parts from the end
        /// on are dropped and, if any were, a base-code part closes the list at the end.
        /// </summary>
        public void 덷(DateTime 시작, DateTime 끝)
        {
            돛();
            ChangePoint 앞 = null;
            bool 끝자름 = false;
            for (int 첨자 = 0; 첨자 < Count;)
            {
                ChangePoint 구간 = this[첨자];
                if (구간.덷() <= 시작)
                {
                    앞 = 구간;
                    Remove(구간);
                }
                else if (구간.덷() >= 끝)
                {
                    Remove(구간);
                    끝자름 = true;
                }
                else
                {
                    첨자++;
                }
            }
            if (앞 != null)
            {
                앞.덷(시작);
                덷(0, 앞);
            }
            if (끝자름)
            {
                덷(돛(끝, d.hb.돐()));
            }
            돛();
        }

        /// <summary>Called for each stretch of 덷(from, to, target); part is null before the first part.</summary>
        protected virtual void 덷(ChangePoint 구간, TimeSpan 길이, object 대상)
        {
        }

        /// <summary>Walks from..to and hands each part's share of it, and the stretch before the first part, to the callback.</summary>
        public void 덷(DateTime 시작, DateTime 끝, object 대상)
        {
            if (Count == 0 || 끝 <= this[0].덷())
            {
                if (끝 > 시작)
                {
                    덷(null, 끝 - 시작, 대상);
                }
                return;
            }
            if (시작 < this[0].덷())
            {
                덷(null, this[0].덷() - 시작, 대상);
            }
            foreach (ChangePoint 구간 in this)
            {
                DateTime s = 구간.덷() > 시작 ? 구간.덷() : 시작;
                DateTime e = 구간.돛() < 끝 ? 구간.돛() : 끝;
                if (e > s)
                {
                    덷(구간, e - s, 대상);
                }
            }
            // The last part is where the data ends: it runs on past the list's end.
            DateTime 목록끝 = 돎() > 시작 ? 돎() : 시작;
            if (끝 > 목록끝)
            {
                덷(this[Count - 1], 끝 - 목록끝, 대상);
            }
        }
    }
}
