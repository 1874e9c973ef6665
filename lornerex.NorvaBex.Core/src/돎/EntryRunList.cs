/*
 * Cuts an activity entry chain into runs and ranks them. Starting from one entry, the builders
 * call the run finder repeatedly. The finder skips leading entries with one of four excluded
 * codes, then consumes each following entry until the next excluded one, and advances the caller's
 * entry by ref. Only 돐-coded entries are recorded in a run. Runs are kept or dropped by their
 * first total, and the list is then sorted by start or by either total and cut down by count or
 * threshold.
 */
using System;
using System.Collections.Generic;
using lornerex.App;
using 돛;
using 돖;

namespace 돎
{
    class EntryRunList
    {
        List<EntryRun> 목록 = new List<EntryRun>();
        public List<EntryRun> 덷() { return 목록; }

        public bool 돎()
        {
            return this.덷().Count == 0;
        }

        public bool 돛()
        {
            return this.덷().Count > 1;
        }


        public EntryRun 돇()
        {
            if (this.돎()) return null;
            return this.덷()[this.덷().Count - 1];
        }

        public EntryRun 돖()
        {
            EntryRun 구한값 = null;
            foreach (var 표본 in 목록)
            {
                if (구한값 == null)
                    구한값 = 표본;
                else if (구한값.덷() < 표본.덷())
                    구한값 = 표본;
            }
            return 구한값;
        }

        public EntryRun 뎜()
        {
            EntryRun 구한값내용 = null;
            foreach (var 표본 in 목록)
            {
                if (구한값내용 == null)
                    구한값내용 = 표본;
                else if (구한값내용.돎() < 표본.돎())
                    구한값내용 = 표본;
            }
            return 구한값내용;
        }

        public EntryRun 뎡()
        {
            EntryRun 구한값 = null;
            foreach (var 표본 in 목록)
            {
                if (구한값 == null)
                    구한값 = 표본;
                else if (구한값.돛() < 표본.돛())
                    구한값 = 표본;
            }
            return 구한값;
        }

        public EntryRun 뎙()
        {
            EntryRun 구한값 = null;
            foreach (var 표본 in 목록)
            {
                if (구한값 == null)
                    구한값 = 표본;
                else if (구한값.돛() > 표본.돛())
                    구한값 = 표본;
            }
            return 구한값;
        }

        /// <summary>
        /// True for any code other than the four that separate runs.
        /// </summary>
        bool 덷(string 로그종류제한)
        {
            return 로그종류제한 != d.hb.돫()
                && 로그종류제한 != d.hb.돗()
                && 로그종류제한 != d.hb.돋()
                && 로그종류제한 != d.hb.뎚델();
        }

        /// <summary>
        /// Returns null when the chain ends, or reaches 시각, before a non-excluded entry. Otherwise
        /// it returns a run, created even if it records no entry, so its total can be 0. 시각 limits
        /// only where a run may begin and is passed to the first-value computation; the consuming
        /// loop does not stop at it.
        /// </summary>
        EntryRun 덷(ref ActivityEntry 로그, DateTime 시각)
        {
            EntryRun 많이진행할때구한여러개의돋 = null;
            while (로그 != null && ((ChangePoint)로그).덷() < 시각 && !덷(((ChangePoint)로그).돎()))
            {
                로그 = 로그.뎜();
            }

            if (로그 == null || ((ChangePoint)로그).덷() >= 시각)
            {
                return null;
            }

            while (로그 != null && 덷(((ChangePoint)로그).돎()))
            {
                많이진행할때구한여러개의돋 ??= new EntryRun();

                if (((ChangePoint)로그).돎() == d.hb.돐())
                {
                    많이진행할때구한여러개의돋.덷(로그, 로그.덷(((ChangePoint)로그).덷(), 시각), ((ChangePoint)로그).돖());
                }
                로그 = 로그.뎜();
            }
            return 많이진행할때구한여러개의돋;
        }

        EntryRun 돎(ref ActivityEntry 로그, DateTime 시각)
        {
            return 덷(ref 로그, 시각);
        }

        public static lornerex.App.bbVersionText chk = new lornerex.App.bbVersionText(d.hb.뎚덹(), d.hb.뎚뎺(), d.hb.뎚독());
        public static lornerex.App.bbVersionText chl = new lornerex.App.bbVersionText(d.hb.뎚돤(), d.hb.뎚뎔(), d.hb.뎚뎫());

        public EntryRunList() { }

        /// <summary>
        /// Keeps every run whose first total reaches 최소초장, searching up to 일 hours after the first
        /// entry's start.
        /// </summary>
        public EntryRunList(ActivityEntry 로그, int 일, double 최소초장)
        {
            DateTime 날짜 = ((ChangePoint)로그).덷();
            DateTime 다음날짜 = 날짜.AddHours(일);
            EntryRun 돋 = this.돎(ref 로그, 다음날짜);
            while (돋 != null)
            {
                if (돋.덷() >= 최소초장)
                {
                    this.덷().Add(돋);
                }
                돋 = this.돎(ref 로그, 다음날짜);
            }
        }

        /// <summary>
        /// Keeps only the first run whose total reaches 최소초장, searching ten years ahead.
        /// </summary>
        public EntryRunList(ActivityEntry 로그, double 최소초장)
        {
            DateTime 날짜 = ((ChangePoint)로그).덷();
            DateTime 다음날짜 = 날짜.AddYears(10);
            EntryRun 돋 = this.돎(ref 로그, 다음날짜);
            while (돋 != null)
            {
                if (돋.덷() >= 최소초장)
                {
                    this.덷().Add(돋);
                    return;
                }
                돋 = this.돎(ref 로그, 다음날짜);
            }
        }

        /// <summary>
        /// Rebuilds the list. Runs reaching 최소초장 are kept, and the scan stops after the first run
        /// whose total reaches 답지무시기준, which is also kept if it reaches 최소초장. With thresholds 10
        /// and 60, totals 5, 20, 70 and 30 keep 20 and 70.
        /// </summary>
        public void 덷(ActivityEntry 로그, double 최소초장, double 답지무시기준)
        {
            this.덷().Clear();
            DateTime 날짜 = ((ChangePoint)로그).덷();
            DateTime 다음날짜 = 날짜.AddYears(10);
            EntryRun 돋 = null;
            돋 = this.돎(ref 로그, 다음날짜);
            while (돋 != null)
            {
                if (돋.덷() >= 최소초장)
                {
                    this.덷().Add(돋);
                }
                if (돋.덷() >= 답지무시기준)
                {
                    return;
                }
                돋 = this.돎(ref 로그, 다음날짜);
            }
        }

        public void 덳()
        {
            this.덷().Sort(new eb());
        }

        public void 뎛()
        {
            this.덷().Sort(new ec());
        }

        public void 돏()
        {
            this.덷().Sort(new ed());
        }


        /// <summary>
        /// Keeps the 최대길이 runs with the largest first totals and leaves the list in that descending
        /// order.
        /// </summary>
        public void 덷(int 최대길이)
        {
            this.뎛();
            while (this.덷().Count > 최대길이)
            {
                this.덷().RemoveAt(this.덷().Count - 1);
            }
        }

        /// <summary>
        /// Keeps the 최대길이 latest-starting runs, dropping from the earliest, and leaves the list in
        /// start order.
        /// </summary>
        public void 돎(int 최대길이)
        {
            this.덳();
            while (this.덷().Count > 최대길이)
            {
                this.덷().RemoveAt(0);
            }
        }

        /// <summary>
        /// Returns the largest first total, or 0 when empty; sorts the list as a side effect.
        /// </summary>
        public double 돀()
        {
            this.뎛();
            if (this.덷().Count == 0)
            {
                return 0;
            }
            return this.덷()[0].덷();
        }

        /// <summary>
        /// Sorts by start and removes every run after the given one; throws if the run is not in
        /// the list.
        /// </summary>
        public void 덷(EntryRun 돋)
        {
            this.덳();
            int 위치 = this.덷().IndexOf(돋);
            if (위치 == -1)
            {
                throw new Exception(d.hb.뎚뎳());
            }
            while (this.덷().Count - 1 > 위치)
            {
                this.덷().RemoveAt(this.덷().Count - 1);
            }
        }

        /// <summary>
        /// Sorts by start and drops runs from the end while the last one's first total is below 초장.
        /// A qualifying run stops the trimming even if earlier runs fall short.
        /// </summary>
        public void 덷(double 초장)
        {
            this.덳();

            while (!this.돎() && this.돇().덷() < 초장)
            {
                this.덷().RemoveAt(this.덷().Count - 1);
            }
        }

        public double 뎚()
        {
            double 구한값 = 0;
            foreach (var 표본 in this.덷())
            {
                구한값 += 표본.덷();
            }
            return 구한값;
        }

        /// <summary>
        /// Sorts by start and returns the latest-starting run whose first total reaches 좌표값, or
        /// null if none does.
        /// </summary>
        public EntryRun 돎(double 좌표값)
        {
            this.덳();

            EntryRun 구한값 = null;
            foreach (var 표본 in this.덷())
            {
                if (표본.덷() >= 좌표값)
                {
                    구한값 = 표본;
                }
            }
            return 구한값;
        }

        /// <summary>
        /// Returns the second total of the latest-starting run, or 0 when the list is empty.
        /// </summary>
        public double 뎓()
        {
            EntryRun 돋 = this.뎡();
            if (돋 == null)
            {
                return 0;
            }
            return 돋.돎();
        }

        public class eb : IComparer<EntryRun>
        {
            public int Compare(EntryRun x, EntryRun y)
            {
                return x.돛().CompareTo(y.돛());
            }
        }

        /// <summary>
        /// The negation makes ec and ed sort in descending order of their totals, while eb sorts
        /// starts in ascending order.
        /// </summary>
        public class ec : IComparer<EntryRun>
        {
            public int Compare(EntryRun x, EntryRun y)
            {
                return -x.덷().CompareTo(y.덷());
            }
        }

        public class ed : IComparer<EntryRun>
        {
            public int Compare(EntryRun x, EntryRun y)
            {
                return -x.돎().CompareTo(y.돎());
            }
        }
    }
}
