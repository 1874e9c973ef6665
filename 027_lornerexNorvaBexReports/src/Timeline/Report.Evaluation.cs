using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports.Data;

namespace lornerex.NorvaBex.Reports.Timeline
{
   /// <summary>
   /// The activities of a driver for the report: evaluated activities inside the driving regulation
   /// periods that have an evaluation, raw card data elsewhere (or everywhere in raw mode).
   /// </summary>
   internal sealed class ReportEvaluation
   {
      private readonly Driver driver;
      private readonly ReportRegulationPeriods regulationPeriods;
      private readonly ReportIntervals intervals;
      private readonly ActivitySource source;

      public ReportEvaluation(Driver driver, ReportRegulationPeriods regulationPeriods, ReportIntervals intervals, ActivitySource source)
      {
         this.driver = driver;
         this.regulationPeriods = regulationPeriods;
         this.intervals = intervals;
         this.source = source;
      }

      public DriverRegulationEvaluation GetEvaluation(string regulationName)
      {
         return driver.Evaluation?.RegulationEvaluations.FirstOrDefault(r => string.Equals(r.Regulation.Name, regulationName, StringComparison.OrdinalIgnoreCase));
      }

      public List<ActivityInterval> GetActivities(DateTime from, DateTime to)
      {
         if (source == ActivitySource.Raw) return intervals.GetActivities(from, to);
         var result = new List<ActivityInterval>();
         var evaluated = new List<TimeInterval>();
         foreach (RegulationPeriod p in regulationPeriods.GetPeriods(RegulationGroup.Driving, RegulationScope.InRegulation, from, to))
         {
            DriverRegulationEvaluation evaluation = GetEvaluation(p.RegulationName);
            if (evaluation == null) continue;
            DateTime f = p.From > from ? p.From : from;
            DateTime t = p.To < to ? p.To : to;
            result.AddRange(ToActivityIntervals(evaluation.ActivitiesInternal.GetSortedActivities(), t, f, t, ActivitySource.Evaluation));
            evaluated.Add(new TimeInterval(f, t));
         }
         foreach (TimeInterval gap in TimeTools.Subtract(new[] { new TimeInterval(from, to) }, evaluated))
            result.AddRange(intervals.GetActivities(gap.From, gap.To));
         return result.OrderBy(a => a.From).ToList();
      }

      public static List<ActivityInterval> ToActivityIntervals(List<DriverActivityItem> activities, DateTime lastEnd, DateTime from, DateTime to, ActivitySource source)
         => DriverActivityService.ConvertCompleteActivities(activities, lastEnd, from, to, source);
   }
}
