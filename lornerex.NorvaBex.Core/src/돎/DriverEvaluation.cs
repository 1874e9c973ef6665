/*
 * Holds one driver's evaluation state and a registry of norm, group and finding types built by
 * reflection over the containing assembly. The static 덷() must run before any DriverEvaluation is
 * constructed or any registry getter is called, since each goes through 돎(), which throws
 * otherwise. Callers fill the timeline caa, the shift map and the reported periods, then run
 * 덷(bool). That pass widens shifts over timeline entries, builds scheduled spans, applies bzx,
 * sorts place entries and may hand the instance to its results. Registry lookups choose versions
 * by the static evaluation date, which is shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using lornerex;

namespace 돎
{
  class DriverEvaluation
  {
    /// <summary>
    /// Replaced wholesale by 덷(EvaluationResults); 돏 walks it for per-record findings and 뎛 passes
    /// this evaluation to it.
    /// </summary>
    private 돛.EvaluationResults records;

    /// <summary>
    /// Multicast delegate managed by Delegate.Combine and Remove; it is null while no handler is
    /// attached, which 덷(string, int) checks before invoking.
    /// </summary>
    private DriverEvaluation.cr progressHandler;

    public 돛.NormAssignments bzx = new 돛.NormAssignments();

    public 돃 bzy = new 돃();

    public 돖.EvaluationActivityList bzz = new 돖.EvaluationActivityList();

    /// <summary>
    /// Working timeline: entries are added by name and time, ApplyShifts relabels them, and 덷(bool)
    /// prepares and snapshots it into bzz.
    /// </summary>
    public 돖.EvaluationActivityList caa = new 돖.EvaluationActivityList();

    public 돛.EvaluationSettings cab = new 돛.EvaluationSettings();

    public 돛.DriverShiftList cac = new 돛.DriverShiftList();

    private readonly SpanSet primaryIntervals = new SpanSet();

    private readonly SpanSet scheduledIntervals = new SpanSet();

    private readonly 돛.PlaceEntryList items = new 돛.PlaceEntryList();

    private 돛.ReportedPeriodList activities = new 돛.ReportedPeriodList();

    /// <summary>
    /// Findings owned by the evaluation itself, as opposed to those of each record; 돏 lists these
    /// first.
    /// </summary>
    private 돛.GtaList ownViolations = new 돛.GtaList();

    /// <summary>
    /// Keyed by shift start time; the sorted key order is what BuildScheduledIntervals relies on to
    /// find runs of scheduled shifts.
    /// </summary>
    private readonly SortedDictionary<DateTime, (DateTime Konec, bool Rozvrhovy)> shifts = new SortedDictionary<DateTime, (DateTime, bool)>();

    private static bool initialized = false;

    /// <summary>
    /// Static, so setting it through 덷(DateTime) changes the cut-off for every later registry
    /// lookup, not just one instance; it defaults to the time the type was first initialized.
    /// </summary>
    private static DateTime evaluationDate = DateTime.Now;

    public static lornerex.App.bbVersionText bzu = new lornerex.App.bbVersionText(d.hb.뎚뎡(), d.hb.뎚뎙(), d.hb.뎚덳());
    public static lornerex.App.bbVersionText bzv = new lornerex.App.bbVersionText(d.hb.뎚뎛(), d.hb.뎚돏(), d.hb.뎚돀());
    public static lornerex.App.bbVersionText bzw = new lornerex.App.bbVersionText(d.hb.뎚뎚(), d.hb.뎚돏(), d.hb.뎚뎓());

    public DriverEvaluation()
    {
      // Throws unless the static 덷() has already run.
      돎();
      this.records = new 돛.EvaluationResults();
    }
    public static void 덷()
    {
      
      // Makes a repeated call a no-op, so the registry lists are filled only once.
      if (DriverEvaluation.initialized){ return; }
      EvaluationTypeRegistry.덷();
      DriverEvaluation.initialized = true;
    }

    internal static void 돎()
    {
      if (!DriverEvaluation.initialized)
      {
        throw new InvalidOperationException(d.hb.뎚돖());
      }
    }

    public static DateTime 돛() => DriverEvaluation.evaluationDate;

    public static void 덷(DateTime date) => DriverEvaluation.evaluationDate = date;

    public SpanSet 돇()
    {
      return this.primaryIntervals;
    }

    public SpanSet 돖()
    {
      return this.scheduledIntervals;
    }

    public 돛.PlaceEntryList 뎜()
    {
      return this.items;
    }

    public 돛.ReportedPeriod[] 뎡()
    {
      return this.activities.ToArray();
    }

    /// <summary>
    /// Returns the live list, unlike 뎡, which hands out an array.
    /// </summary>
    internal 돛.ReportedPeriodList 뎙()
    {
      return this.activities;
    }

    public 돛.EvaluationResults 덳()
    {
      return this.records;
    }

    public void 덷(돛.EvaluationResults newRecords) => this.records = newRecords;

    public void 뎛()
    {
      this.덳().덷(this);
    }

    /// <summary>
    /// Builds a new list on each call, so adding to the result does not change the stored findings.
    /// </summary>
    public 돛.GtaList 돏()
    {
      돛.GtaList allViolations = new 돛.GtaList();
      allViolations.AddRange((IEnumerable<돛.Finding>) this.돀());
      foreach (돛.EvaluationData record in this.덳())
        allViolations.AddRange((IEnumerable<돛.Finding>) record.뎚());
      return allViolations;
    }

    public 돛.GtaList 돀() => this.ownViolations;

    public void 덷(돛.GtaList violations) => this.ownViolations = violations;

    public int 뎚()
    {
      // Whole days between the timeline's 덷() and 돎() times, rounded with Math.Round's default
      // to-even rule: 2.6 days gives 3, 2.5 gives 2. It is 0 for a null timeline or one with fewer
      // than two entries.
      return this.caa != null && this.caa.Count > 1 ? (int) Math.Round((((ChangePointList) this.caa).돎() - ((ChangePointList) this.caa).덷()).TotalDays) : 0;
    }

    public int 덷(돛.Finding.ek severity)
    {
      // Counts only findings whose 덷() equals its default value and whose severity matches.
      int count = 0;
      foreach (돛.Finding violation in this.돏())
      {
        if (violation.덷() == default && violation.돛() == severity)
          ++count;
      }
      return count;
    }

    public int 뎓()
    {
      int count = 0;
      foreach (돛.Finding violation in this.돏())
      {
        if (violation.덷() == default)
          ++count;
      }
      return count;
    }

    public double 덵()
    {
      int seriousCount = this.덷(global::돛.Finding.ek.돇);
      int mediumCount = this.덷(global::돛.Finding.ek.돛);
      int minorCount = this.덷(global::돛.Finding.ek.돎);
      // Weights are 10, 5 and 1 per severity. With 2, 1 and 3 findings the total is 28 points;
      // over 73 days that is 28 / 73 × 365 = 140 per year.
      double points = seriousCount * 10 + mediumCount * 5 + minorCount;
      double days = this.뎚();
      // A zero day span from 뎚 yields 0 instead of dividing by zero.
      return days <= 0.0 ? 0.0 : points / days * 365.0;
    }

    public void 돒()
    {
      // Only the timeline and reported periods are cleared; bzz, the shift map, the interval sets
      // and the findings stay as they were.
      this.caa.Clear();
      this.activities.Clear();
    }

    public void 덷(DateTime start, DateTime end) => ((ChangePointList) this.caa).덷(start, end);

    public void 덷(string name, DateTime start, DateTime end, bool scheduled)
    {
      // The entry always goes into the timeline, even when the shift map is left unchanged.
      this.caa.덷(start, end, name, false);
      if (this.shifts.TryGetValue(start, out (DateTime Konec, bool Rozvrhovy) tuple))
      {
        // For an existing start, a shorter end leaves the map alone. An end at least as late keeps
        // the stored end and only takes the new flag: a stored (10:00, false) plus end 11:00
        // scheduled becomes (10:00, true).
        if (!(end >= tuple.Konec))
          return;
        this.shifts[start] = (tuple.Konec, scheduled);
      }
      else
        this.shifts[start] = (end, scheduled);
    }

    public void 덷(
      DateTime start,
      DateTime end,
      돛.ReportedPeriod.eh type,
      string text,
      string note)
    {
      돛.ReportedPeriod activity = new 돛.ReportedPeriod(start, end, type, text, note);
      this.activities.Add(activity);
    }

    private void ApplyShifts()
    {
      foreach (돛.DriverShift shift in this.cac)
      {
        // Looks up the timeline entries at the shift's two times, passing true to 덷.
        돖.ActivityEntry firstInterval = this.caa.덷(shift.돎(), true);
        돖.ActivityEntry lastInterval = this.caa.덷(shift.돛(), true);
        int firstIndex = this.caa.IndexOf((ChangePoint) firstInterval);
        int lastIndex = this.caa.IndexOf((ChangePoint) lastInterval);
        // A missing first entry makes the walk start from the beginning of the timeline.
        if (firstIndex < 0)
          firstIndex = 0;
        if (lastIndex < 0)
        {
          shift.돇(shift.돎());
          shift.돖(shift.돎().AddHours(1.0));
          shift.ckg = shift.뎜();
          // With no entry at the shift's 돛() time, the shift gets a one-hour span from its 돎()
          // time. The break then skips every remaining shift.
          break;
        }
        shift.돇(shift.돎());
        shift.돖(shift.돛());
        // The shift bounds start at its own times and are pushed out to cover every entry in the
        // index range, earlier starts through 돇 and later ends through 돖.
        for (int index = firstIndex; index <= lastIndex; ++index)
        {
          돖.ActivityEntry interval = this.caa.돎(index);
          if (shift.뎚() > ((ChangePoint) interval).덷())
            shift.돇(((ChangePoint) interval).덷());
          if (shift.뎓() < ((ChangePoint) interval).돛())
            shift.돖(((ChangePoint) interval).돛());
          // Unless the shift's lower-cased 뎜() equals that constant, each covered entry is
          // relabelled with it through 덷.
          if (shift.뎜().ToLower() != d.hb.뎚뎜())
            ((ChangePoint) interval).덷(shift.뎜());
        }
      }
    }

    private void BuildScheduledIntervals()
    {
      // Calls 뎜() on the scheduled set before the walk.
      this.돖().뎜();
      DateTime dateTime = DateTime.MinValue;
      foreach (KeyValuePair<DateTime, (DateTime Konec, bool Rozvrhovy)> keyValuePair in this.shifts)
      {
        // DateTime.MinValue marks "no open run". Starts at 6:00 and 8:00 scheduled, then 12:00
        // unscheduled, give one span from 6:00 to 12:00. A run still open when the map ends adds
        // no span.
        if (keyValuePair.Value.Rozvrhovy)
        {
          if (dateTime == DateTime.MinValue)
            dateTime = keyValuePair.Key;
        }
        else if (dateTime != DateTime.MinValue)
        {
          this.돖().덷(new Span(dateTime, keyValuePair.Key));
          dateTime = DateTime.MinValue;
        }
      }
    }

    public void 덷(bool save)
    {
      // Order matters: the timeline is prepared and assigned to bzz before ApplyShifts relabels
      // its entries, and the shift map must be complete before BuildScheduledIntervals.
      this.caa.돛();
      this.bzz = this.caa.덷();
      this.ApplyShifts();
      this.BuildScheduledIntervals();
      this.caa.덷(true);
      this.bzx.덷(this.뎡());
      this.뎜().Sort();
      if (!save)
        return;
      // Only with save set does the evaluation pass itself to its results through 뎛.
      this.뎛();
    }

    public void 덷(DriverEvaluation.cr handler) => this.progressHandler = (DriverEvaluation.cr) Delegate.Combine(this.progressHandler, handler);

    public void 돎(DriverEvaluation.cr handler) => this.progressHandler = (DriverEvaluation.cr) Delegate.Remove(this.progressHandler, handler);

    public void 덷(string message, int percent)
    {
      if (this.progressHandler == null)
        return;
      this.progressHandler(message, percent);
    }

    public void 덷(string message, double start, double end, double current)
    {
      double num;
      try
      {
        // Divides current by the range width without subtracting start, so callers pass current
        // relative to start. Range 0 to 200 with current 50 gives 25. Double division by zero does
        // not throw: 0 / 0 is NaN and becomes 100, and ±infinity is clamped to 100 or 0.
        num = current / (end - start) * 100.0;
        if (Double.IsNaN(num))
          num = 100.0;
        if (num < 0.0)
          num = 0.0;
        if (num > 100.0)
          num = 100.0;
      }
      catch
      {
        num = 100.0;
      }
      this.덷(message, (int) num);
    }

    public void 덷(string message, DateTime start, DateTime end, DateTime current)
    {
      try
      {
        TimeSpan timeSpan1 = current - start;
        TimeSpan timeSpan2 = end - start;
        // Rebases all three times to hours after start: start 8:00, end 18:00 and current 13:00
        // give 5 of 10 hours, so 50 percent.
        this.덷(message, 0.0, timeSpan2.TotalHours, timeSpan1.TotalHours);
      }
      catch
      {
        this.덷(message, 100);
      }
    }

    /// <summary>
    /// Receives a progress message and a whole percentage from 0 to 100.
    /// </summary>
    public delegate void cr(string p0, int p1);
  }

  /// <summary>
  /// Registry filled by reflection over this assembly; every public getter requires DriverEvaluation.덷() to have
  /// run.
  /// </summary>
  static class EvaluationTypeRegistry
  {
    /// <summary>
    /// These four lists are handed out directly by the getters, so every caller shares and can
    /// change the same instances.
    /// </summary>
    private static List<돛.NormGroup> groups = new List<돛.NormGroup>();
    private static List<돛.Norm> norms = new List<돛.Norm>();
    private static List<돛.NormEntry> normEntries = new List<돛.NormEntry>();
    private static List<돛.Finding> violationTypes = new List<돛.Finding>();
    internal static void 덷()
    {
      LoadNorms();
      LoadViolationTypes();
    }

    public static List<돛.NormGroup> 돎()
    {
      DriverEvaluation.돎();
      return EvaluationTypeRegistry.groups;
    }

    public static List<돛.Norm> 돛()
    {
      DriverEvaluation.돎();
      return EvaluationTypeRegistry.norms;
    }

    public static List<돛.NormEntry> 돇()
    {
      DriverEvaluation.돎();
      return EvaluationTypeRegistry.normEntries;
    }

    private static void LoadNorms()
    {
      Assembly _Assembly = typeof (EvaluationTypeRegistry).Assembly;
      EvaluationTypeRegistry.norms.Clear();
      EvaluationTypeRegistry.groups.Clear();
      foreach (Type type in _Assembly.GetTypes())
      {
        // Any non-abstract descendant of 돛.Norm becomes a norm, each created through its
        // parameterless constructor.
        if (type.IsSubclassOf(typeof (돛.Norm)) && !type.IsAbstract)
        {
          object instance = Activator.CreateInstance(type);
          EvaluationTypeRegistry.norms.Add(instance as 돛.Norm);
        }
        // Only direct subclasses of 돛.NormGroup become groups.
        if (type.BaseType == typeof (돛.NormGroup))
        {
          object instance = Activator.CreateInstance(type);
          EvaluationTypeRegistry.groups.Add(instance as 돛.NormGroup);
        }
      }
      // Uses the groups' own comparison for the order.
      EvaluationTypeRegistry.groups.Sort();
      EvaluationTypeRegistry.normEntries.Clear();
      foreach (돛.Norm norm in EvaluationTypeRegistry.norms)
      {
        // Each norm yields one entry with the fourth argument false, followed by one entry per
        // sub-norm with it true. A sub-norm entry takes its code and name from the sub-norm but
        // the other fields from its parent norm.
        EvaluationTypeRegistry.normEntries.Add(new 돛.NormEntry(norm.돇(), norm.돖(), norm.덷(), false, norm.뎜(), norm.뎡(), norm.돛()));
        foreach (돛.DayUnitInfo subNorm in norm.덳())
          EvaluationTypeRegistry.normEntries.Add(new 돛.NormEntry(subNorm.덷(), norm.돖(), norm.덷(), true, subNorm.돎(), norm.뎡(), norm.돛()));
      }
    }

    /// <summary>
    /// Of the norms with this code, returns the one with the latest 돖() date not after the
    /// evaluation date, or null. Versions from day A and a later day B, evaluated between them,
    /// give the A version. On equal dates the earlier one in the list wins.
    /// </summary>
    public static 돛.Norm 덷(string code)
    {
      DriverEvaluation.돎();
      돛.Norm found = null;
      DateTime dateTime = DateTime.MinValue;
      foreach (돛.Norm norm in EvaluationTypeRegistry.돛())
      {
        if (norm.돇() == code && norm.돖() > dateTime && norm.돖() <= DriverEvaluation.돛())
        {
          found = norm;
          dateTime = norm.돖();
        }
      }
      return found;
    }

    /// <summary>
    /// Returns the first group with the code, ignoring dates, or null.
    /// </summary>
    public static 돛.NormGroup 돎(string code)
    {
      DriverEvaluation.돎();
      foreach (돛.NormGroup group in EvaluationTypeRegistry.돎())
      {
        if (group.덷() == code)
          return group;
      }
      return null;
    }

    public static 돛.NormEntry 돛(string code)
    {
      DriverEvaluation.돎();
      돛.NormEntry found = null;
      DateTime dateTime = DateTime.MinValue;
      foreach (돛.NormEntry entry in EvaluationTypeRegistry.돇())
      {
        if (entry.덷() == code && entry.돎() > dateTime && entry.돎() <= DriverEvaluation.돛())
        {
          found = entry;
          dateTime = entry.돎();
        }
      }
      return found;
    }

    /// <summary>
    /// Compares by reference, so only the entry version chosen for the current evaluation date
    /// counts as current.
    /// </summary>
    private static bool IsCurrent(돛.NormEntry entry) => ReferenceEquals(EvaluationTypeRegistry.돛(entry.덷()), entry);

    public static 돛.NormEntry[] 덷(bool includeSubNorms)
    {
      DriverEvaluation.돎();
      List<돛.NormEntry> list = new List<돛.NormEntry>();
      foreach (돛.NormEntry entry in EvaluationTypeRegistry.돇())
      {
        // Entries whose 뎙() is true are always left out; those whose 돖() is true appear only when
        // includeSubNorms is set.
        if (EvaluationTypeRegistry.IsCurrent(entry) && !entry.뎙())
        {
          if (entry.돖())
          {
            if (includeSubNorms)
              list.Add(entry);
          }
          else
            list.Add(entry);
        }
      }
      list.Sort();
      return list.ToArray();
    }

    public static string 돇(string code)
    {
      DriverEvaluation.돎();
      // That one code is returned as it is. Any other code uses the first matching entry
      // regardless of its date, or comes back wrapped in the 돉() text on both sides when no entry
      // matches.
      if (code == d.hb.돏())
        return d.hb.돏();
      foreach (돛.NormEntry entry in EvaluationTypeRegistry.돇())
      {
        if (entry.덷() == code)
          return entry.뎡();
      }
      return d.hb.돉() + code + d.hb.돉();
    }

    public static string 돖(string code)
    {
      DriverEvaluation.돎();
      if (code == d.hb.돏())
        return d.hb.돏();
      foreach (돛.NormEntry entry in EvaluationTypeRegistry.돇())
      {
        if (entry.덷() == code)
          return entry.뎜().돎();
      }
      return d.hb.돉() + code + d.hb.돉();
    }

    public static List<돛.Finding> 뎜()
    {
      DriverEvaluation.돎();
      return EvaluationTypeRegistry.violationTypes;
    }

    private static void LoadViolationTypes()
    {
      Assembly _Assembly = typeof (EvaluationTypeRegistry).Assembly;
      EvaluationTypeRegistry.violationTypes.Clear();
      foreach (Type type in _Assembly.GetTypes())
      {
        if (type.IsSubclassOf(typeof (돛.Finding)) && !type.IsAbstract)
        {
          // Keeps one prototype per concrete finding type, created through its parameterless
          // constructor.
          object instance = Activator.CreateInstance(type);
          EvaluationTypeRegistry.violationTypes.Add(instance as 돛.Finding);
        }
      }
    }

    /// <summary>
    /// Only types marked with 돛.ReportedFinding whose validity range includes date, both ends inclusive. Each
    /// call returns new instances.
    /// </summary>
    public static 돛.Finding[] 덷(DateTime date)
    {
      DriverEvaluation.돎();
      List<돛.Finding> result = new List<돛.Finding>();
      foreach (돛.Finding violationType in EvaluationTypeRegistry.뎜())
      {
        object[] customAttributes = violationType.GetType().GetCustomAttributes(typeof (돛.ReportedFindingAttribute), true);
        // The attribute lookup includes inherited attributes, so a marked base class also counts.
        // The stored prototype is never returned, only a new instance.
        if (customAttributes != null && customAttributes.Length != 0 && (Activator.CreateInstance(violationType.GetType()) is 돛.Finding instance && date >= instance.뎡()) && date <= instance.뎙())
          result.Add(instance);
      }
      return result.ToArray();
    }

    public static 돛.Finding 뎜(string code)
    {
      DriverEvaluation.돎();
      foreach (돛.Finding violationType in EvaluationTypeRegistry.뎜())
      {
        // Each match returns a fresh instance; an unknown code throws instead of returning null.
        if (violationType.돢() == code)
          return Activator.CreateInstance(violationType.GetType()) as 돛.Finding;
      }
      throw new Exception(d.hb.뎚덵() + code + d.hb.뎚돒());
    }
  }

  class 돃
  {
    public string cap = string.Empty;
    public object caq;

    /// <summary>
    /// The new object gets the same field values, so both refer to the same caq object.
    /// </summary>
    public 돃 덷()
    {
      return new 돃()
      {
        cap = this.cap,
        caq = this.caq
      };
    }
  }
}
