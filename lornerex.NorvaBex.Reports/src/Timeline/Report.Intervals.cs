/*
 * Collects timeline data for one driver over a requested time range: activities, vehicle uses from
 * card insertions, shift begin and end marks, and intervals of the nation the driver was in. The
 * constructor picks the data sources once. If a card source has the report's card source name,
 * only that source is used; otherwise all sources are used. Each Get method then reads only those
 * sources and returns the items that fall in or overlap the half-open range from "from" to "to".
 * DataEnd, the latest end time of the chosen sources, closes the last nation interval in
 * GetStates.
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
   /// Builds timeline data (activities, vehicle use, shift marks and states) from the raw data sources of a driver.
   /// </summary>
   internal sealed class ReportIntervals
   {
      private readonly List<DriverDataSource> sources;
      private readonly DateTime dataEnd;

      public ReportIntervals(Driver driver)
      {
         List<DriverDataSource> all = driver.DriverData?.Sources ?? new List<DriverDataSource>();

         DriverDataSource card = all.FirstOrDefault(a => a.Source.SourceType == DriverDataSourceType.Card && a.Source.SourceName == ReportTexts.CardSourceName());
         sources = card != null ? new List<DriverDataSource> { card } : all;

         // With no sources DataEnd is DateTime.MinValue, and GetStates then finds no nation
         // entries, so it returns an empty list.
         dataEnd = sources.Count > 0 ? sources.Max(a => a.TimeEnd) : DateTime.MinValue;
      }

      public DateTime DataEnd => dataEnd;

      public List<DriverDataSource> Sources => sources;

      public List<ActivityInterval> GetActivities(DateTime from, DateTime to)
      {
         List<ActivityInterval> activities = new List<ActivityInterval>();
         // Activities are appended source by source. When several sources are used, the combined
         // list is neither re-sorted nor merged across sources.
         foreach (DriverDataSource a in sources)
            activities.AddRange(ReportEvaluation.ToActivityIntervals(a.ActivitiesInternal.GetSortedActivities(), a.TimeEnd, from, to, ActivitySource.Raw));
         return activities;
      }

      public List<VehicleUse> GetVehicleUses(DateTime from, DateTime to)
      {
         List<VehicleUse> uses = new List<VehicleUse>();
         foreach (DriverDataSource a in sources)
            foreach (DriverCardInsertion b in a.GetCardInsertions())
            {
               // The overlap test is half-open. With from 08:00 and to 10:00, an insertion from
               // 06:00 to 08:00 is skipped, and one from 07:00 to 08:30 is kept.
               if (b.TimeEnd <= from || b.TimeBegin >= to)
                  continue;
               // The distance is -1 when the begin odometer is negative or the end reading is
               // below it. For example, 1200 to 1350 gives 150, while 1350 to 1200 gives -1.
               long odometerDistance = b.OdometerBegin >= 0L && b.OdometerEnd >= b.OdometerBegin ? b.OdometerEnd - b.OdometerBegin : -1L;
               uses.Add(new VehicleUse(b.TimeBegin, b.TimeEnd, b.VehicleRegistrationNumber, odometerDistance));
            }
         return uses.OrderBy(a => a.From).ToList();
      }

      public List<ShiftMark> GetShiftMarks(DateTime from, DateTime to)
      {
         List<ShiftMark> marks = new List<ShiftMark>();
         foreach (DriverDataSource a in sources)
            foreach (KeyValuePair<MediumTime, NationAndRegion> kv in a.NationsAndRegionsInternal.Dictionary)
            {
               DateTime time = kv.Key;
               // Marks exactly at "from" are kept and marks exactly at "to" are dropped.
               if (time < from || time >= to)
                  continue;
               NationAndRegionSource source = kv.Value.Source;
               // flag1 marks the begin sources and flag2 the end sources. Entries from any other
               // source are skipped, and the mark stores flag1 to tell a begin from an end.
               bool flag1 = source == NationAndRegionSource.BeginFromCard || source == NationAndRegionSource.BeginFromVehicleUnit
                  || source == NationAndRegionSource.BeginManual || source == NationAndRegionSource.BeginFromImport;
               bool flag2 = source == NationAndRegionSource.EndFromCard || source == NationAndRegionSource.EndFromVehicleUnit
                  || source == NationAndRegionSource.EndManual || source == NationAndRegionSource.EndFromImport;
               if (!flag1 && !flag2)
                  continue;
               marks.Add(new ShiftMark(time, flag1, kv.Value.Nation, source));
            }
         return marks.OrderBy(a => a.Time).ToList();
      }

      public List<StateInterval> GetStates(DateTime from, DateTime to)
      {
         // Entries are keyed and sorted by time, so a later source overwrites an earlier one at
         // the same instant. Unknown nations are left out, so the previous known nation runs on
         // across them.
         SortedDictionary<DateTime, Nation> nations = new SortedDictionary<DateTime, Nation>();

         foreach (DriverDataSource source in sources)
            foreach (KeyValuePair<MediumTime, NationAndRegion> kvp in source.NationsAndRegionsInternal.Dictionary)
               if (kvp.Value.Nation != Nation.Unknown)
                  nations[kvp.Key] = kvp.Value.Nation;

         List<StateInterval> states = new List<StateInterval>();
         List<KeyValuePair<DateTime, Nation>> changes = nations.ToList();
         for (int i = 0; i < changes.Count; i++)
         {
            DateTime begin = changes[i].Key;
            // Each nation lasts until the next change, and the last one lasts until DataEnd. It is
            // dropped if DataEnd is not after its start.
            DateTime end = i < changes.Count - 1 ? changes[i + 1].Key : DataEnd;
            if (end <= begin)
               continue;

            // Adjacent entries with the same nation are joined. For example, DE at 06:00, DE at
            // 12:00 and FR at 18:00 give DE 06:00–18:00 and FR 18:00–DataEnd.
            if (states.Count > 0 && states[states.Count - 1].Nation == changes[i].Value && states[states.Count - 1].To == begin)
            {
               states[states.Count - 1] = new StateInterval(states[states.Count - 1].From, end, states[states.Count - 1].Nation);
               continue;
            }

            states.Add(new StateInterval(begin, end, changes[i].Value));
         }

         // Intervals that overlap the range are returned whole, not clipped to from and to.
         return states.Where(a => a.To > from && a.From < to).ToList();
      }
   }
}
