/*
 * Maps regulation names to regulation groups and turns the driver's effective regulation changes
 * into consecutive periods for one group and scope. Names are matched without regard to case.
 * Names from the regulations passed in take precedence, and the driver's evaluations only fill in
 * names that are still missing. GetTimeZone uses the EEC maximum-period period that contains a
 * time to choose a time zone, falling back to the driver's zone and then to UTC.
 */
using lornerex.App;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace lornerex.NorvaBex.Reports.Timeline
{
   /// <summary>
   /// Provides the regulation periods of a driver, from which it can be determined,
   /// in which period (maximum period, regulation) a given point of time belongs.
   /// </summary>
   internal sealed class ReportRegulationPeriods
   {
      private readonly Driver driver;
      private readonly Dictionary<string, RegulationGroup> groups;

      public ReportRegulationPeriods(Driver driver, RegulationInfo[] regulations)
      {
         this.driver = driver;
         groups = new Dictionary<string, RegulationGroup>(StringComparer.OrdinalIgnoreCase);

         // When a name appears more than once in regulations, the last entry's group is kept.
         foreach (RegulationInfo name in regulations)
            groups[name.Name] = name.Group;

         foreach (DriverRegulationEvaluation DriverRegulationEvaluation in driver.Evaluation?.RegulationEvaluations ?? new List<DriverRegulationEvaluation>())
            if (!groups.ContainsKey(DriverRegulationEvaluation.Regulation.Name))
               groups[DriverRegulationEvaluation.Regulation.Name] = DriverRegulationEvaluation.Regulation.Group;
      }

      public RegulationGroup GetGroup(string regulationName)
      {
         RegulationGroup group;
         // Names that are not mapped return RegulationGroup.Unknown, so GetPeriods for that group
         // collects every regulation with an unmapped name.
         return groups.TryGetValue(regulationName, out group) ? group : RegulationGroup.Unknown;
      }

      public List<RegulationPeriod> GetPeriods(RegulationGroup group, RegulationScope scope, DateTime timeFrom, DateTime timeTo)
      {
         List<DriverRegulation> regulations = (driver.EffectiveRegulations ?? new List<DriverRegulation>())
            .Where(a => a.RegulationScope == scope && GetGroup(a.RegulationName) == group)
            .OrderBy(a => a.Time).ToList();

         List<RegulationPeriod> periods = new List<RegulationPeriod>();
         for (int i = 0; i < regulations.Count; i++)
         {
            DateTime from = regulations[i].Time;
            // Each period runs until the next regulation's time, and the last period is open-ended
            // up to DateTime.MaxValue. Regulations at T1 and T2 give [T1, T2) and [T2, MaxValue).
            DateTime to = i < regulations.Count - 1 ? regulations[i + 1].Time : DateTime.MaxValue;
            // When two regulations share a time, the first gets a zero-length period and is
            // skipped. Because OrderBy is stable, the one later in list order wins.
            if (to <= timeFrom || from >= timeTo || to <= from)
               continue;
            periods.Add(new RegulationPeriod(from, to, regulations[i].RegulationName, regulations[i].TimeZoneID, scope));
         }
         return periods;
      }

      public TimeZoneInfo GetTimeZone(DateTime time)
      {
         // A range one tick wide, [time, time + 1 tick), matches only the period that contains the
         // time.
         RegulationPeriod period = GetPeriods(RegulationGroup.Eec, RegulationScope.MaximumPeriod, time, time.AddTicks(1L)).FirstOrDefault();
         TimeZoneInfo timeZone;
         if (TryGetTimeZone(period.TimeZoneID, out timeZone))
            return timeZone;

         if (TryGetTimeZone(driver.TimeZoneID, out timeZone))
            return timeZone;

         return TimeZoneInfo.Utc;
      }

      public TimeZoneInfo GetZone(DateTime time) => GetTimeZone(time);

      private static bool TryGetTimeZone(string id, out TimeZoneInfo timeZone)
      {
         // The out value is set to UTC before the early return, so callers always receive a zone.
         // TryFindSystemTimeZoneById returns false for an id it cannot find.
         timeZone = TimeZoneInfo.Utc;
         if (string.IsNullOrEmpty(id))
            return false;

         return TimeZoneInfo.TryFindSystemTimeZoneById(id, out timeZone);
      }
   }
}
