/*
 * Models rest periods as spans whose start is chn and end is cho, and queries them against an
 * entity's data. RestPeriod finds its neighbours in data.RestPeriods, the end of whatever precedes
 * it, and a marker near it. RestPeriodList adds periods, flagging each one as registered, and
 * selects the periods tied to a Week by three different boundary rules. The neighbour lookups scan
 * the whole list on every call, so their answers depend on that list's order.
 */
namespace 돖
{
    using System;
    using System.Collections.Generic;

    internal class RestPeriod : global::돎.Span, IComparable
    {
        /// <summary>
        /// Set to true by RestPeriodList.AddPeriod. Copies made by 덷() start out false again.
        /// </summary>
        public bool Registered = false;

        public RestPeriod(
          global::돎.Span period)
          : base(period.chn, period.cho)
        {
        }

        public RestPeriod(
          DateTime start,
          DateTime end)
          : base(start, end)
        {
            // Sets chn and cho again after the base call. The rest of the class reads chn as the
            // start and cho as the end.
            this.chn = start;
            this.cho = end;
        }

        /// <summary>
        /// Builds a period that ends at end and lasts the given minutes. For example, an end of
        /// 12:00 with 45 minutes gives 11:15 to 12:00.
        /// </summary>
        public RestPeriod(DateTime end, double minutes)
          : base(end.AddMinutes(-minutes), end)
        {
        }

        /// <summary>
        /// Returns the first period, in the order 덷() yields them, whose start is later than this
        /// one's. That is the next period only if the list is in start order. Returns null when no
        /// period starts later.
        /// </summary>
        public RestPeriod GetNext(
          global::돛.EntityData data)
        {
            foreach (RestPeriod period in data.RestPeriods.덷())
            {
                if (period.chn > this.chn)
                {
                    return period;
                }
            }
            return null;
        }

        /// <summary>
        /// Overwrites the result with each earlier-starting period, so it returns the last one
        /// found in iteration order. That is the closest earlier period only when the list is
        /// sorted by start.
        /// </summary>
        public RestPeriod GetPrevious(
          global::돛.EntityData data)
        {
            RestPeriod previous = null;
            foreach (RestPeriod period in data.RestPeriods.덷())
            {
                if (period.chn < this.chn)
                {
                    previous = period;
                }
            }
            return previous;
        }

        public global::돛.Marker FindMarker(
          global::돎.DriverEvaluation context,
          global::돛.EntityData data)
        {
            // Looks up the day record 240 minutes after this period's start, passing true to 덷. It
            // then searches the context's markers within 1440 minutes either side of that record's
            // 덷() value.
            ActivityEntry record = data.DayRecords.덷(this.chn.AddMinutes(240.0), true);
            return record == null ? null : context.뎜().FindNear(record.덷(), 1440);
        }

        /// <summary>
        /// The result is the previous rest's end if there is one. Otherwise it is the day records'
        /// 덷() value, unless that is DateTime.MinValue, in which case it is this period's own
        /// start.
        /// </summary>
        public DateTime GetPrecedingEnd(
          global::돛.EntityData data)
        {
            RestPeriod previous = this.GetPrevious(data);
            DateTime end = this.chn;
            if (previous != null)
            {
                end = previous.cho;
            }
            else if (((global::돎.ChangePointList)data.DayRecords).덷() != DateTime.MinValue)
            {
                end = ((global::돎.ChangePointList)data.DayRecords).덷();
            }
            // Clamps the result so it never lies after this start. For example, a previous rest
            // ending at 08:00 before a rest starting at 06:00 yields 06:00, so GetPrecedingGap
            // never hands EvaluationTime.덷 its two times in reverse order.
            if (end >= this.chn)
            {
                end = this.chn;
            }
            return end;
        }

        public double GetPrecedingGap(
          global::돛.EntityData data)
        {
            DateTime precedingEnd = this.GetPrecedingEnd(data);
            return global::돎.EvaluationTime.덷(precedingEnd, this.chn);
        }

        /// <summary>
        /// Returns a new RestPeriod over the same bounds rather than a plain Span, so copies keep
        /// this type. Registered is not carried over.
        /// </summary>
        public override global::돎.Span 덷()
        {
            return new RestPeriod(this.chn, this.cho);
        }

        public override string ToString()
        {
            // Formats the start and the end with the same format string and joins them with a
            // separator.
            return this.chn.ToString(d.hb.돔동()) + d.hb.뎾() + this.cho.ToString(d.hb.돔동());
        }

        public int CompareTo(object? obj)
        {
            // Orders by start only, so two periods with equal starts compare as equal whatever
            // their ends.
            return this.chn.CompareTo((obj as RestPeriod).chn);
        }
    }

    internal class RestPeriodList : global::돎.SpanSet
    {
        /// <summary>
        /// Hands the period to the base 돎 before flagging it as registered and appending it to the
        /// list that 덷() returns.
        /// </summary>
        public void AddPeriod(
          RestPeriod period)
        {
            this.돎((global::돎.Span)period);
            period.Registered = true;
            this.덷().Add((global::돎.Span)period);
        }

        public List<RestPeriod> GetStartingAfter(
          global::돛.Week week)
        {
            List<RestPeriod> list = new List<RestPeriod>();
            foreach (RestPeriod period in this.덷())
            {
                // Takes periods whose start falls after week.Start, up to and including week.End.
                // A rest starting exactly at week.Start is left out.
                if (period.chn > week.Start && period.chn <= week.End)
                {
                    list.Add(period);
                }
            }
            return list;
        }

        public List<RestPeriod> GetStartingFrom(
          global::돛.Week week)
        {
            List<RestPeriod> list = new List<RestPeriod>();
            foreach (RestPeriod period in this.덷())
            {
                // Unlike GetStartingAfter, a start exactly at week.Start counts. The end test only
                // drops periods whose end precedes week.Start.
                if (period.chn >= week.Start && period.cho >= week.Start && period.chn <= week.End)
                {
                    list.Add(period);
                }
            }
            return list;
        }

        public List<RestPeriod> GetOverlapping(
          global::돛.Week week)
        {
            List<RestPeriod> list = new List<RestPeriod>();
            foreach (RestPeriod period in this.덷())
            {
                // Counts any period touching the week, including one ending exactly at week.Start
                // or starting exactly at week.End.
                if (period.cho >= week.Start && period.chn <= week.End)
                {
                    list.Add(period);
                }
            }
            return list;
        }
    }
}
