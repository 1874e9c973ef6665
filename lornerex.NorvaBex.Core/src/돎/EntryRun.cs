/*
 * Groups a run of log entries, each carrying two numbers, and gives each number's total, the first
 * entry's start time, the entry following the last one via 뎜(), and the item with the latest
 * start. The start and following-entry queries fail on an empty run.
 */
using 돛;
using 돖;
using System;
using System.Collections.Generic;

namespace 돎
{
    class EntryRun
    {
        public List<LogEntry> chj = new List<LogEntry>();
        public double 덷()
        {
            double 구한값 = 0;
            foreach (var 표본 in chj) 구한값 += 표본.chi;
            return 구한값;
        }

        public double 돎()
        {
            double 구한값 = 0;
            foreach (var 표본 in chj) 구한값 += 표본.돎;
            return 구한값;
        }

        public DateTime 돛()
        {
            return ((ChangePoint)chj[0].덷).덷();
        }

        public ActivityEntry 돇()
        {
            return chj[chj.Count - 1].덷.뎜();
        }

        public void 덷(ActivityEntry 항목, double 첫값, double 둘째값)
        {
            chj.Add(new LogEntry(항목, 첫값, 둘째값));
        }

        /// <summary>
        /// Ties keep the earlier item; returns null when the run is empty.
        /// </summary>
        public LogEntry 돖()
        {
            LogEntry 구한값 = null;
            foreach (var 표본 in chj)
            {
                if (구한값 == null)
                    구한값 = 표본;
                else if (((ChangePoint)구한값.덷).덷() < ((ChangePoint)표본.덷).덷())
                    구한값 = 표본;
            }
            return 구한값;
        }
    }
}
