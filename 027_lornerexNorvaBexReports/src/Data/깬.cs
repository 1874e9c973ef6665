using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports.Data;
using lornerex.NorvaBex.Reports.Timeline;

/// <summary>
/// The timeline parts DriverTimeline works with, under their obfuscated names, over the readable
/// report timeline classes.
/// </summary>
internal static class 깬
{
   /// <summary>Regulation periods and time zones.</summary>
   internal sealed class 긝
   {
      internal readonly ReportRegulationPeriods Periods;
      public 긝(Driver driver, RegulationInfo[] catalog) => Periods = new ReportRegulationPeriods(driver, catalog ?? []);
      public TimeZoneInfo 깬(DateTime utc) => Periods.GetTimeZone(utc);
      public IReadOnlyList<RegulationPeriod> 깬(RegulationGroup group, RegulationScope scope, DateTime from, DateTime to) => Periods.GetPeriods(group, scope, from, to);
   }

   /// <summary>Records of the driver's data sources: vehicles, states, shift marks.</summary>
   internal sealed class 긱
   {
      internal readonly ReportIntervals Intervals;
      public 긱(Driver driver) => Intervals = new ReportIntervals(driver);
      public IReadOnlyList<VehicleUse> 김(DateTime from, DateTime to) => Intervals.GetVehicleUses(from, to);
      public IReadOnlyList<StateInterval> 깩(DateTime from, DateTime to) => Intervals.GetStates(from, to);
      public List<ShiftMark> 깃(DateTime from, DateTime to) => Intervals.GetShiftMarks(from, to);
   }

   /// <summary>Activities.</summary>
   internal sealed class 김
   {
      internal readonly ReportEvaluation Evaluation;
      public 김(Driver driver, 긝 regulations, 긱 cardRecords, ActivitySource source) => Evaluation = new ReportEvaluation(driver, regulations.Periods, cardRecords.Intervals, source);
      public IReadOnlyList<ActivityInterval> 깬(DateTime from, DateTime to) => Evaluation.GetActivities(from, to);
   }

   /// <summary>Shifts and the safety breaks not covered by a rest.</summary>
   internal sealed class 긪
   {
      private readonly ReportShifts shifts;
      public 긪(긝 regulations, 김 activities) => shifts = new ReportShifts(regulations.Periods, activities.Evaluation);
      public List<Shift> 깬(DateTime from, DateTime to, ShiftSelection select = ShiftSelection.StartsInRange) => shifts.GetShifts(from, to, select);
      public List<TimeInterval> 깬(DateTime from, DateTime to) => shifts.GetUncoveredSafetyRests(from, to);
   }

   /// <summary>Night work windows.</summary>
   internal sealed class 깩
   {
      private readonly DriverBreakService nights;
      public 깩(긝 regulations, TimeSpan begin, TimeSpan end) => nights = new DriverBreakService(regulations.Periods, begin, end);
      public List<TimeInterval> 깬(DateTime from, DateTime to) => nights.GetBreaks(from, to);
   }

   /// <summary>Documents.</summary>
   internal sealed class 깃
   {
      private readonly DriverDocumentService documents;
      public 깃(Driver driver) => documents = new DriverDocumentService(driver);
      public List<DocumentInterval> 깬(DateTime from, DateTime to) => documents.GetDocuments(from, to);
   }
}
