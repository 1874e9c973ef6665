/*
 * Builds shifts and uncovered safety rests from the driver's EEC maximum-period regulation
 * periods. Both methods look up each period's evaluation by regulation name and skip any period
 * that has none. GetShifts turns each AETR day that starts in its period into a shift from the
 * day's begin through its rest begin to its end, tagged with the regulation name.
 * GetUncoveredSafetyRests clips each period's safety rests to where the period and the range
 * overlap. It then removes the evaluated Rest activities of all periods from those safety rests
 * with TimeTools.Subtract.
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
   /// Derives shifts from the AETR day detections of the evaluation, and the safety rests
   /// that are not covered by an actual rest.
   /// </summary>
   internal sealed class ReportShifts
   {
      private readonly ReportRegulationPeriods regulationPeriods;
      private readonly ReportEvaluation evaluations;

      public ReportShifts(ReportRegulationPeriods regulationPeriods, ReportEvaluation evaluations)
      {
         this.regulationPeriods = regulationPeriods;
         this.evaluations = evaluations;
      }

      public List<Shift> GetShifts(DateTime timeFrom, DateTime timeTo, ShiftSelection selection)
      {
         List<Shift> shifts = new List<Shift>();

         // The periods are fetched from two days before timeFrom. A period that ended before the
         // range can still supply a shift that started in it and whose work part reaches into the
         // range under the overlap selection.
         foreach (RegulationPeriod period in regulationPeriods.GetPeriods(RegulationGroup.Eec, RegulationScope.MaximumPeriod, timeFrom.AddDays(-2d), timeTo))
         {
            DriverRegulationEvaluation DriverRegulationEvaluation = evaluations.GetEvaluation(period.RegulationName);
            if (DriverRegulationEvaluation == null)
               continue;

            foreach (AetrDayInterval aetrDayInterval in DriverRegulationEvaluation.AetrDaysInternal.Items)
            {
               DateTime from = aetrDayInterval.TimeBegin;
               DateTime to = aetrDayInterval.RestBegin;
               DateTime end = aetrDayInterval.TimeEnd;

               // A day belongs only to the period that contains its start, so a day spanning a
               // regulation change is taken once.
               if (from < period.From || from >= period.To)
                  continue;

               // StartsInRange keeps only shifts that start inside the range. The other
               // selection keeps any shift whose work part, from "from" to the rest begin,
               // overlaps the range.
               bool select = selection == ShiftSelection.StartsInRange ? from >= timeFrom && from < timeTo : to > timeFrom && from < timeTo;
               if (select)
                  shifts.Add(new Shift(from, to, end, period.RegulationName));
            }
         }
         // Sorting by start interleaves the shifts gathered from separate periods.
         return shifts.OrderBy(a => a.From).ToList();
      }

      public List<TimeInterval> GetUncoveredSafetyRests(DateTime timeFrom, DateTime timeTo)
      {
         List<TimeInterval> clippedSafetyRests = new List<TimeInterval>();
         List<TimeInterval> rests = new List<TimeInterval>();

         foreach (RegulationPeriod period in regulationPeriods.GetPeriods(RegulationGroup.Eec, RegulationScope.MaximumPeriod, timeFrom, timeTo))
         {
            DriverRegulationEvaluation DriverRegulationEvaluation = evaluations.GetEvaluation(period.RegulationName);
            if (DriverRegulationEvaluation == null)
               continue;

            // from and to are the intersection of the period and the requested range, and both the
            // safety rests and the activities are limited to it.
            DateTime from = period.From > timeFrom ? period.From : timeFrom;
            DateTime to = period.To < timeTo ? period.To : timeTo;

            List<TimeInterval> safetyRests = new List<TimeInterval>();
            foreach (SmallTimeInterval safetyRest in DriverRegulationEvaluation.SafetyRestsInternal.Items)
               safetyRests.Add(new TimeInterval(safetyRest.TimeBegin, safetyRest.TimeEnd));
            clippedSafetyRests.AddRange(TimeTools.Clip(safetyRests, from, to));

            // Only evaluated activities of type Rest inside the clipped window count as rests.
            foreach (ActivityInterval ai in ReportEvaluation.ToActivityIntervals(DriverRegulationEvaluation.ActivitiesInternal.GetSortedActivities(), to, from, to, ActivitySource.Evaluation))
               if (ai.Type == WorkActivity.Rest)
                  rests.Add(new TimeInterval(ai.From, ai.To));
         }

         // The rests of all periods are subtracted from the clipped safety rests of all periods
         // together, not period by period.
         return TimeTools.Subtract(clippedSafetyRests, rests);
      }
   }
}
