using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Database.Interface;
using lornerex.NorvaBex.Reports.Data;

namespace lornerex.NorvaBex.Reports.Timeline
{
   /// <summary>
   /// The activities of a driver for the report: evaluated activities inside the driving regulation
   /// periods that have an evaluation, raw card data elsewhere (or everywhere in raw mode); the
   /// driver's activity service over the report's data sources.
   /// </summary>
   internal sealed class ReportEvaluation
   {
      private readonly ReportIntervals intervals;
      private readonly ActivitySource source;
      private readonly DriverActivityService activities;

      public ReportEvaluation(Driver driver, ReportRegulationPeriods regulationPeriods, ReportIntervals intervals, ActivitySource source)
      {
         this.intervals = intervals;
         this.source = source;
         activities = new DriverActivityService(driver, regulationPeriods, new DriverContext { DataSources = intervals.Sources }, source);
      }

      public DriverRegulationEvaluation GetEvaluation(string regulationName) => activities.GetEvaluation(regulationName);

      public List<ActivityInterval> GetActivities(DateTime from, DateTime to)
         => source == ActivitySource.Raw ? intervals.GetActivities(from, to) : activities.GetActivities(from, to);

      public static List<ActivityInterval> ToActivityIntervals(List<DriverActivityItem> activities, DateTime lastEnd, DateTime from, DateTime to, ActivitySource source)
         => DriverActivityService.ConvertCompleteActivities(activities, lastEnd, from, to, source);
   }
}
