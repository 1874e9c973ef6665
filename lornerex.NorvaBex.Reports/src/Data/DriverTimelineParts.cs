/*
 * Wraps the report timeline services so the driver timeline can build them in dependency order and
 * share one instance of each. Regulations comes first and CardRecords needs only the driver.
 * Activities takes both and hands their inner Periods and Intervals to ReportEvaluation. Shifts
 * and NightWork reuse those same Periods, and Shifts also reuses Activities' Evaluation. Every Get
 * method forwards its arguments unchanged.
 */
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports.Data;
using lornerex.NorvaBex.Reports.Timeline;

/// <summary>
/// The timeline parts DriverTimeline works with, over the readable report timeline classes.
/// </summary>
internal static class DriverTimelineParts
{
   /// <summary>Regulation periods and time zones.</summary>
   internal sealed class Regulations
   {
      internal readonly ReportRegulationPeriods Periods;
      /// <summary>
      /// A null catalog becomes an empty array, so ReportRegulationPeriods never gets null from
      /// here.
      /// </summary>
      public Regulations(Driver driver, RegulationInfo[] catalog) => Periods = new ReportRegulationPeriods(driver, catalog ?? []);
      public TimeZoneInfo GetTimeZone(DateTime utc) => Periods.GetTimeZone(utc);
      public IReadOnlyList<RegulationPeriod> GetPeriods(RegulationGroup group, RegulationScope scope, DateTime from, DateTime to) => Periods.GetPeriods(group, scope, from, to);
   }

   /// <summary>Records of the driver's data sources: vehicles, states, shift marks.</summary>
   internal sealed class CardRecords
   {
      /// <summary>
      /// Read by the Activities constructor, which passes this same instance on to
      /// ReportEvaluation.
      /// </summary>
      internal readonly ReportIntervals Intervals;
      public CardRecords(Driver driver) => Intervals = new ReportIntervals(driver);
      public IReadOnlyList<VehicleUse> GetVehicleUses(DateTime from, DateTime to) => Intervals.GetVehicleUses(from, to);
      public IReadOnlyList<StateInterval> GetStates(DateTime from, DateTime to) => Intervals.GetStates(from, to);
      public List<ShiftMark> GetShiftMarks(DateTime from, DateTime to) => Intervals.GetShiftMarks(from, to);
   }

   /// <summary>Activities.</summary>
   internal sealed class Activities
   {
      internal readonly ReportEvaluation Evaluation;
      /// <summary>
      /// Regulations and CardRecords must already be built, since their Periods and Intervals
      /// fields are read here.
      /// </summary>
      public Activities(Driver driver, Regulations regulations, CardRecords cardRecords, ActivitySource source) => Evaluation = new ReportEvaluation(driver, regulations.Periods, cardRecords.Intervals, source);
      public IReadOnlyList<ActivityInterval> GetActivities(DateTime from, DateTime to) => Evaluation.GetActivities(from, to);
   }

   /// <summary>Shifts and the safety breaks not covered by a rest.</summary>
   internal sealed class Shifts
   {
      private readonly ReportShifts shifts;
      public Shifts(Regulations regulations, Activities activities) => shifts = new ReportShifts(regulations.Periods, activities.Evaluation);
      /// <summary>
      /// By default only shifts that start inside the range are returned
      /// (ShiftSelection.StartsInRange).
      /// </summary>
      public List<Shift> GetShifts(DateTime from, DateTime to, ShiftSelection select = ShiftSelection.StartsInRange) => shifts.GetShifts(from, to, select);
      public List<TimeInterval> GetUncoveredSafetyRests(DateTime from, DateTime to) => shifts.GetUncoveredSafetyRests(from, to);
   }

   /// <summary>Night work windows.</summary>
   internal sealed class NightWork
   {
      private readonly DriverBreakService nights;
      /// <summary>
      /// begin and end are passed as given; nothing here checks that begin comes before end, so a
      /// window over midnight such as 22:00 to 06:00 reaches the service unchanged.
      /// </summary>
      public NightWork(Regulations regulations, TimeSpan begin, TimeSpan end) => nights = new DriverBreakService(regulations.Periods, begin, end);
      public List<TimeInterval> GetBreaks(DateTime from, DateTime to) => nights.GetBreaks(from, to);
   }

   /// <summary>Documents.</summary>
   internal sealed class Documents
   {
      private readonly DriverDocumentService documents;
      public Documents(Driver driver) => documents = new DriverDocumentService(driver);
      public List<DocumentInterval> GetDocuments(DateTime from, DateTime to) => documents.GetDocuments(from, to);
   }
}
