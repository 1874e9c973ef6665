/*
 * Keeps, for each owner group, a timeline of which norm entry applies from which moment and in
 * which time zone, and answers lookups against it. AddEntry collects raw entries into an owner's
 * Primary or Secondary timeline. Rebuild then sorts and dedupes both, gives Primary a start entry,
 * and builds Merged as Primary overlaid with Secondary's targets over selected activities. Every
 * query on AssignmentRegistry reads only Merged, so entries added after the last Rebuild or
 * RebuildDefault are not seen. The timeline lookups scan entries from one end and assume they are
 * sorted by ValidFrom.
 */
namespace 돛
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class AssignmentEntry : NormAssignment, IComparable
    {
        /// <summary>
        /// These overrides expose Id, ValidFrom, Target and TimeZoneId under the base class's
        /// member names.
        /// </summary>
        public override long 덷() => Id;

        public override DateTime 돎() => ValidFrom;

        public override NormEntry 돛() => Target;

        public override string 돇() => TimeZoneId;

        public long Id { get; set; }

        public DateTime ValidFrom { get; set; } = DateTime.MinValue;

        public NormEntry Target { get; set; }

        public string TimeZoneId { get; set; } = d.hb.뎚뎍();

        /// <summary>
        /// Makes a shallow copy, so the clone shares the same Target object.
        /// </summary>
        public AssignmentEntry Clone()
        {
            AssignmentEntry entry = new AssignmentEntry();
            entry.Target = Target;
            entry.ValidFrom = ValidFrom;
            entry.Id = Id;
            entry.TimeZoneId = TimeZoneId;
            return entry;
        }

        public TimeZoneInfo TimeZone
        {
            get
            {
                // Any failure to resolve TimeZoneId, such as an unknown id, falls back to the
                // machine's local zone instead of throwing.
                try
                {
                    return TimeZoneInfo.FindSystemTimeZoneById(this.TimeZoneId);
                }
                catch
                {
                    return TimeZoneInfo.Local;
                }
            }
        }

        public int CompareTo(object? obj)
        {
            // Orders by ValidFrom, which is what Entries.Sort() relies on.
            return this.ValidFrom.CompareTo((obj as AssignmentEntry).ValidFrom);
        }

        /// <summary>
        /// Compares targets by their 덷() value, not by reference. Two null targets count as the
        /// same, and one null target counts as different.
        /// </summary>
        public bool DiffersFrom(AssignmentEntry other)
        {
            if (other.Target == null && Target == null) return false;
            if (other.Target == null || Target == null) return true;
            if (other.Target.덷() == this.Target.덷()) return false;
            return true;
        }
    }

    /// <summary>
    /// Holds the entries of one owner. As GetPeriods reads them, each entry applies from its
    /// ValidFrom until the next entry's ValidFrom.
    /// </summary>
    internal class AssignmentTimeline
    {
        public NormGroup Owner = null;
        public List<AssignmentEntry> Entries = new List<AssignmentEntry>();

        public AssignmentTimeline(NormGroup owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// Walks neighbouring pairs and drops the second entry of a pair when it starts at the same
        /// moment, or when it repeats the same target object and zone. For example, A, A, B
        /// collapses to A, B. The list must be sorted first.
        /// </summary>
        private void RemoveDuplicates()
        {
            int index = 0;
            while (index < (Entries.Count - 2))
            {
                AssignmentEntry current = Entries[index];
                AssignmentEntry next = Entries[index + 1];
                if (current.ValidFrom == next.ValidFrom)
                {
                    Entries.Remove(next);
                }
                else if (current.Target == next.Target && current.TimeZoneId == next.TimeZoneId)
                {
                    Entries.Remove(next);
                }
                else index++;
            }
        }

        public void Prepare(bool addStartEntry)
        {
            // Sorts before deduping because RemoveDuplicates only compares neighbours.
            Entries.Sort();
            this.RemoveDuplicates();
            // A timeline with no entry at MinDate gets one for Owner.뎡() in the local zone, and is
            // sorted again so that entry comes first. Nothing is added when Owner.뎡() is null.
            if (addStartEntry && this.LacksStartEntry && Owner.뎡() != null)
            {
                AssignmentEntry entry = new AssignmentEntry();
                entry.ValidFrom = AssignmentRegistry.MinDate;
                entry.Target = Owner.뎡();
                entry.TimeZoneId = (TimeZoneInfo.Local).Id;
                Entries.Add(entry);
                Entries.Sort();
            }
        }

        public bool IsEmpty
        {
            get
            {
                if (Entries.Count == 0) return true;
                return false;
            }
        }

        /// <summary>
        /// Also true for an empty list.
        /// </summary>
        public bool LacksStartEntry
        {
            get
            {
                foreach (AssignmentEntry entry in Entries)
                {
                    if (entry.ValidFrom == AssignmentRegistry.MinDate) return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Overlays entry from its ValidFrom until until, then lets the entry previously in force
        /// resume. For example, with A from day 1 and B from day 10, inserting C from day 5 until
        /// day 12 removes B and adds C at day 5 and a copy of B at day 12. The list is left
        /// unsorted, so callers must sort it again.
        /// </summary>
        public void Insert(AssignmentEntry entry, DateTime until)
        {
            Entries.Sort();
            // The entry in force at until is cloned before anything is removed, and GetEntryAt
            // needs the sort above because it scans from the end.
            AssignmentEntry resumed = this.GetEntryAt(until).Clone();
            resumed.ValidFrom = until;

            int index = 0;
            while (index < Entries.Count)
            {
                if (Entries[index].ValidFrom >= entry.ValidFrom && Entries[index].ValidFrom <= until)
                {
                    Entries.RemoveAt(index);
                }
                else index++;
            }
            Entries.Add(entry);
            Entries.Add(resumed);
        }

        /// <summary>
        /// Scans from the last entry back and returns the first one starting at or before time, or
        /// strictly before it when inclusive is false. With entries on days 1, 5 and 9 and a time
        /// on day 7, it returns the day 5 entry. Returns null when every entry starts later, and is
        /// only correct on a sorted list.
        /// </summary>
        public AssignmentEntry FindBefore(DateTime time, bool inclusive)
        {
            AssignmentEntry found = null;
            for (int i = Entries.Count - 1; i >= 0; i--)
            {
                if (inclusive == true)
                {
                    if (Entries[i].ValidFrom <= time)
                    {
                        found = Entries[i];
                        return found;
                    }
                }
                else
                {
                    if (Entries[i].ValidFrom < time)
                    {
                        found = Entries[i];
                        return found;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Mirrors FindBefore from the front: returns the first entry starting at or after time, or
        /// strictly after it when inclusive is false. Returns null if there is none.
        /// </summary>
        public AssignmentEntry FindAfter(DateTime time, bool inclusive)
        {
            AssignmentEntry found = null;
            for (int i = 0; i < Entries.Count; i++)
            {
                if (inclusive == true)
                {
                    if (Entries[i].ValidFrom >= time)
                    {
                        found = Entries[i];
                        return found;
                    }
                }
                else
                {
                    if (Entries[i].ValidFrom > time)
                    {
                        found = Entries[i];
                        return found;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Before the first entry, the first entry's zone is used. Only an empty timeline falls
        /// back to the local zone.
        /// </summary>
        public TimeZoneInfo GetTimeZone(DateTime time)
        {
            AssignmentEntry entry = this.FindBefore(time, true);
            if (entry != null) return entry.TimeZone;
            if (Entries.Count > 0) return Entries[0].TimeZone;
            return TimeZoneInfo.Local;
        }

        /// <summary>
        /// Clamps the range to MinDate through MaxDate. The first period comes from the entry in
        /// force at from and has 덷(from) called on it. When no entry is in force at from, the first
        /// period uses Owner.뎙() with the default zone key. Each later entry that starts before to
        /// and after the current period's 돎() hands its ValidFrom to that period's 돎. That period
        /// is then added, and a new one opens from the entry, so the periods split at entry starts.
        /// </summary>
        public AssignmentPeriod[] GetPeriods(DateTime from, DateTime to)
        {
            if (from < AssignmentRegistry.MinDate) from = AssignmentRegistry.MinDate;
            if (to > AssignmentRegistry.MaxDate) to = AssignmentRegistry.MaxDate;
            AssignmentEntry entry = this.FindBefore(from, true);
            AssignmentPeriod period = new AssignmentPeriod(from, to, Owner.뎙(), d.hb.뎚뎍());

            if (entry != null)
            {
                period = new AssignmentPeriod(entry, to);
                period.덷(from);
            }

            List<AssignmentPeriod> periods = new List<AssignmentPeriod>();
            foreach (AssignmentEntry item in Entries)
            {
                if (item.ValidFrom > period.돎() && item.ValidFrom < to)
                {
                    period.돎(item.ValidFrom);
                    periods.Add(period);
                    period = new AssignmentPeriod(item, to);
                }
            }
            periods.Add(period);
            return periods.ToArray();
        }

        /// <summary>
        /// Collects the distinct target keys in use over the range: the key in force at from, then
        /// each key whose entry starts from from up to but not including to.
        /// </summary>
        public string[] GetTargetKeys(DateTime from, DateTime to)
        {
            List<string> keys = new List<string>();
            AssignmentEntry first = this.FindBefore(from, true);

            if (first != null && first.Target != null) keys.Add(first.Target.돛());
            foreach (AssignmentEntry entry in Entries)
            {
                if (entry.ValidFrom >= from && entry.ValidFrom < to && entry.Target != null)
                {
                    string key = entry.Target.돛();
                    if (keys.IndexOf(key) == -1) keys.Add(key);
                }
            }
            return keys.ToArray();
        }

        /// <summary>
        /// Never returns null. Before the first entry, it makes a new entry for Owner.뎙() with the
        /// default zone key, Id 0 and ValidFrom MinValue. That entry is not added to Entries.
        /// </summary>
        public AssignmentEntry GetEntryAt(DateTime time)
        {
            AssignmentEntry entry = this.FindBefore(time, true);
            if (entry == null) { entry = new AssignmentEntry(); entry.Target = Owner.뎙(); entry.TimeZoneId = d.hb.뎚뎍(); }
            return entry;
        }

        /// <summary>
        /// Uses the same fallback as GetEntryAt but returns only the target. A stored entry with a
        /// null Target yields null.
        /// </summary>
        public NormEntry GetTargetAt(DateTime time)
        {
            AssignmentEntry entry = this.FindBefore(time, true);
            if (entry == null) return Owner.뎙();
            return entry.Target;
        }

        public bool HasTargetId(string id, DateTime time)
        {
            return (this.GetTargetAt(time).덷() == id);
        }

        public bool HasTargetKey(string key, DateTime time)
        {
            return (this.GetTargetAt(time).돛() == key);
        }

        /// <summary>
        /// Sums 돇() over the periods from GetPeriods whose target's 덷() equals id. Periods with no
        /// target are skipped.
        /// </summary>
        public double SumByTargetId(string id, DateTime from, DateTime to)
        {
            double sum = 0;
            foreach (AssignmentPeriod period in this.GetPeriods(from, to))
            {
                if (period.돖() != null && period.돖().덷() == id)
                {
                    sum += period.돇();
                }
            }
            return sum;
        }

        /// <summary>
        /// Works as SumByTargetId, but matches on the target's 돛() key.
        /// </summary>
        public double SumByTargetKey(string key, DateTime from, DateTime to)
        {
            double sum = 0;
            foreach (AssignmentPeriod period in this.GetPeriods(from, to))
            {
                if (period.돖() != null && period.돖().돛() == key)
                {
                    sum += period.돇();
                }
            }
            return sum;
        }
    }

    /// <summary>
    /// Holds the three timelines of one owner group. Primary and Secondary keep entries as they
    /// were added; Merged is rebuilt from them and is what queries read.
    /// </summary>
    internal class OwnerTimelines
    {
        public NormGroup Owner = null;
        public AssignmentTimeline Merged = null;
        public AssignmentTimeline Primary = null;
        public AssignmentTimeline Secondary = null;

        public OwnerTimelines(NormGroup owner)
        {
            Owner = owner;
            Merged = new AssignmentTimeline(owner);
            Primary = new AssignmentTimeline(owner);
            this.Secondary = new AssignmentTimeline(owner);
        }

        /// <summary>
        /// Rebuilds Merged from scratch. It copies Primary's entries, then, for each activity of
        /// kind ReportedPeriod.eh.돎 whose Secondary target at its start is not Owner.뎙(), overlays that target
        /// and zone over the activity span and marks the activity with 덷(true).
        /// </summary>
        private void Merge(ReportedPeriod[] activities)
        {
            // Cleared first so that each rebuild starts again from Primary. Merged gets its own
            // list holding the same entry objects, so later removals from Merged leave Primary
            // intact.
            Merged.Entries.Clear();
            foreach (AssignmentEntry entry in Primary.Entries)
            {
                Merged.Entries.Add(entry);
            }
            if (activities != null)
            {
                foreach (ReportedPeriod activity in activities)
                {
                    if (activity.돛() == ReportedPeriod.eh.돎)
                    {
                        AssignmentEntry current = this.Secondary.GetEntryAt(activity.덷());
                        // Compares by reference. Only activities whose Secondary target differs
                        // from the owner's 뎙() fallback get an overlay, so times before
                        // Secondary's first entry stay as Primary has them.
                        if (current.Target != Owner.뎙())
                        {
                            AssignmentEntry entry = new AssignmentEntry();
                            entry.ValidFrom = activity.덷();
                            entry.TimeZoneId = current.TimeZoneId;
                            entry.Target = current.Target;
                            activity.덷(true);
                            // The overlay runs from activity.덷() to activity.돎(), after which the
                            // entry previously in force resumes.
                            Merged.Insert(entry, activity.돎());
                        }
                    }
                }
            }
            // Sort and dedupe after all inserts; no start entry is added here.
            Merged.Prepare(false);
        }

        /// <summary>
        /// Primary and Secondary must be sorted before Merge runs. Merge copies Primary as it is
        /// and looks up Secondary with GetEntryAt, which assumes sorted order.
        /// </summary>
        internal void Rebuild(ReportedPeriod[] activities)
        {
            Primary.Prepare(true);
            this.Secondary.Prepare(false);
            this.Merge(activities);
        }
    }

    /// <summary>
    /// Owners is searched linearly by each owner's 덷() key.
    /// </summary>
    internal class AssignmentRegistry
    {
        public static lornerex.App.bbVersionText VersionText = new lornerex.App.bbVersionText(d.hb.뎚덽(), d.hb.뎚뎏(), d.hb.뎚돠());
        /// <summary>
        /// MinDate and MaxDate bound GetPeriods, and MinDate is where Prepare places the start
        /// entry.
        /// </summary>
        public static DateTime MinDate = new DateTime(2000, 1, 1);
        public static DateTime MaxDate = new DateTime(2030, 1, 1);
        public List<OwnerTimelines> Owners = new List<OwnerTimelines>();

        public OwnerTimelines Find(string ownerKey)
        {
            foreach (OwnerTimelines timelines in Owners)
            {
                if (timelines.Owner.덷() == ownerKey) return timelines;
            }
            return null;
        }

        /// <summary>
        /// One empty set of timelines per owner from 돎.EvaluationTypeRegistry.돎(). Entries added earlier are discarded.
        /// </summary>
        public void Reset()
        {
            Owners = new List<OwnerTimelines>();

            foreach (NormGroup owner in global::돎.EvaluationTypeRegistry.돎())
            {
                Owners.Add(new OwnerTimelines(owner));
            }
        }

        /// <summary>
        /// An unknown target key falls back to the entry for a default key, and the target's 뎜()
        /// group gets new timelines if it has none. A kind other than the two recognised strings
        /// creates the entry but stores it nowhere. Entries are appended unsorted, so Rebuild must
        /// run before queries see them.
        /// </summary>
        public void AddEntry(long id, DateTime validFrom, string kind, string targetKey, string timeZoneId)
        {
            NormEntry target = global::돎.EvaluationTypeRegistry.돛(targetKey);
            if (target == null) target = global::돎.EvaluationTypeRegistry.돛(d.hb.뎚뎗());
            OwnerTimelines timelines = this.Find(target.뎜().덷());

            if (timelines == null)
            {
                timelines = new OwnerTimelines(target.뎜());
                Owners.Add(timelines);
            }

            AssignmentEntry entry = new AssignmentEntry();
            entry.Id = id;
            entry.ValidFrom = validFrom;
            entry.Target = target;
            entry.TimeZoneId = timeZoneId;
            if (kind == d.hb.뎚뎱())
            {
                timelines.Primary.Entries.Add(entry);
            }
            else if (kind == d.hb.뎚뎠())
            {
                timelines.Secondary.Entries.Add(entry);
            }
        }

        /// <summary>
        /// Every owner receives the same activities array, so one activity may be flagged by more
        /// than one owner's Merge.
        /// </summary>
        public void Rebuild(ReportedPeriod[] activities)
        {
            foreach (OwnerTimelines timelines in Owners)
            {
                timelines.Rebuild(activities);
            }
        }

        /// <summary>
        /// Timelines are created only when the default target's owner has none yet. They hold a
        /// single Primary entry, with Id -1, at the date MinDate starts with, so Prepare adds no
        /// second start entry. Every owner is then rebuilt without activities, which makes each
        /// Merged a copy of its Primary.
        /// </summary>
        public void RebuildDefault()
        {
            NormEntry target = global::돎.EvaluationTypeRegistry.돛(d.hb.뎚뎗());
            OwnerTimelines timelines = this.Find(target.뎜().덷());
            if (timelines == null)
            {
                timelines = new OwnerTimelines(target.뎜());
                Owners.Add(timelines);

                AssignmentEntry entry = new AssignmentEntry();
                entry.Id = -1;
                entry.ValidFrom = new DateTime(2000, 1, 1);
                entry.Target = target;
                entry.TimeZoneId = TimeZoneInfo.Local.Id;
                timelines.Primary.Entries.Add(entry);
            }

            foreach (OwnerTimelines item in Owners)
            {
                item.Rebuild(null);
            }
        }

        /// <summary>
        /// Uses the target keys in use over context.caa's range, from its 덷() to its 돎(), or over a
        /// fixed wide span when caa is empty. Keys the registry does not resolve are skipped. Keys
        /// are distinct only within one owner, and the sort uses Norm's own comparison.
        /// </summary>
        public Norm[] GetEntities(global::돎.DriverEvaluation context)
        {
            List<Norm> entities = new List<Norm>();
            foreach (OwnerTimelines timelines in Owners)
            {
                string[] keys = null;
                if (context.caa.Count > 0) keys = timelines.Merged.GetTargetKeys(((global::돎.ChangePointList)context.caa).덷(), ((global::돎.ChangePointList)context.caa).돎());
                else keys = timelines.Merged.GetTargetKeys(new DateTime(1990, 1, 1), new DateTime(2099, 1, 1));
                foreach (string key in keys)
                {
                    Norm entity = global::돎.EvaluationTypeRegistry.덷(key);
                    if (entity != null) entities.Add(entity);
                }
            }
            entities.Sort();
            return entities.ToArray();
        }

        public AssignmentPeriod[] GetPeriods(global::돎.DriverEvaluation context, string ownerKey, DateTime from, DateTime to)
        {
            OwnerTimelines timelines = this.Find(ownerKey);
            // An unknown owner gives an empty array rather than null.
            if (timelines == null) return new AssignmentPeriod[0];
            return timelines.Merged.GetPeriods(from, to);
        }

        public AssignmentPeriod[] GetPeriods(global::돎.DriverEvaluation context, string ownerKey, bool wholeRange)
        {
            // With wholeRange false, the range is context.caa's 덷() to 돎(); with true, it is
            // MinDate to MaxDate.
            if (wholeRange == false)
            {
                return this.GetPeriods(context, ownerKey, ((global::돎.ChangePointList)context.caa).덷(), ((global::돎.ChangePointList)context.caa).돎());
            }
            else
            {
                return this.GetPeriods(context, ownerKey, AssignmentRegistry.MinDate, AssignmentRegistry.MaxDate);
            }
        }

        public TimeZoneInfo GetTimeZone(string ownerKey, DateTime time)
        {
            OwnerTimelines timelines = this.Find(ownerKey);
            // An unknown owner gets the local zone. The lookups below return false or 0 for an
            // unknown owner instead.
            if (timelines == null) return TimeZoneInfo.Local;
            return timelines.Merged.GetTimeZone(time);
        }

        public bool HasTargetId(string ownerKey, string id, DateTime time)
        {
            OwnerTimelines timelines = this.Find(ownerKey);
            if (timelines == null) return false;
            return timelines.Merged.HasTargetId(id, time);
        }

        public bool HasTargetKey(string ownerKey, string key, DateTime time)
        {
            OwnerTimelines timelines = this.Find(ownerKey);
            if (timelines == null) return false;
            return timelines.Merged.HasTargetKey(key, time);
        }

        public double SumByTargetId(string ownerKey, string id, DateTime from, DateTime to)
        {
            OwnerTimelines timelines = this.Find(ownerKey);
            if (timelines == null) return 0;
            return timelines.Merged.SumByTargetId(id, from, to);
        }

        public double SumByTargetKey(string ownerKey, string key, DateTime from, DateTime to)
        {
            OwnerTimelines timelines = this.Find(ownerKey);
            if (timelines == null) return 0;
            return timelines.Merged.SumByTargetKey(key, from, to);
        }
    }
}
