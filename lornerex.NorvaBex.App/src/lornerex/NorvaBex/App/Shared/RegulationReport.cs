using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.App.Shared
{
    /// <summary>A time of the report.</summary>
    internal readonly record struct ReportTime(DateTime Time);

    /// <summary>
    /// The sources behind a record, each with the slot it was recorded in (1 driver, 2 co-driver, 0 none): driver
    /// card, manual entries, a vehicle unit of another vehicle (non-part) or of the report's vehicle (part).
    /// </summary>
    internal readonly record struct RegulationIndex(int Card, int Manual, int NonPart, int Part, bool? Missing)
    {
        public int DriverCard() => Card;
        public int DriverManual() => Manual;
        public int VehicleNonPart() => NonPart;
        public int VehiclePart() => Part;
    }

    /// <summary>A period of the card log under one set of sources.</summary>
    internal sealed class DataRecord
    {
        public ReportTime? Time { get; init; }
        public ReportTime? TimeBegin { get; init; }
        public ReportTime? TimeEnd { get; set; }
        public DriverRegulationFlags Flags { get; init; }
        public RegulationIndex? RegulationIndex { get; init; }
        public EventFaultType? Event { get; set; }
        public string CardNumber { get; init; } = "";
        public string ExtendedSerialNumber { get; init; } = "";
    }

    internal sealed class RegulationReportData
    {
        /// <summary>When the regulation in force began: its latest break point of the scope at or before the start.</summary>
        public DateTime ResetTime { get; init; }
        public List<DataRecord> Records { get; } = new();
    }

    /// <summary>
    /// The regulation report of a driver's card log from a time (to an end, or to the log's end): the periods of
    /// the log, each with the sources behind it, the card event that starts in it, the card and the vehicle unit.
    /// </summary>
    internal sealed class RegulationReport
    {
        public RegulationReportData Data { get; }

        private RegulationReport(RegulationReportData data) => Data = data;

        /// <summary>The report; null when the log has nothing from <paramref name="time"/> on.</summary>
        public static Task<RegulationReport?> Create(List<LogEntry> log, DriverDataStore store, List<DriverRegulation>? regulations, DateTime time, DateTime? timeEnd, RegulationScope scope, string vin)
        {
            DateTime end = timeEnd ?? DateTime.MaxValue;
            var reset = (regulations ?? []).Where(r => r.RegulationScope == scope && r.Time <= time).Select(r => r.Time).DefaultIfEmpty(time).Max();
            var data = new RegulationReportData { ResetTime = reset };

            // A period lasts from its entry to the next entry of the same source (the last one to the source's end).
            foreach (var source in log.Where(e => e.Time < end).GroupBy(e => e.Source))
            {
                var entries = source.ToList();
                for (int i = 0; i < entries.Count; i++)
                {
                    var e = entries[i];
                    DateTime begin = e.Time;
                    DateTime until = i + 1 < entries.Count ? entries[i + 1].Time : e.Source.TimeEnd > begin ? e.Source.TimeEnd : begin;
                    if (timeEnd != null && until > end) until = end;
                    if (until <= time && begin < time) continue;
                    int slot = e.Activity.Slot == DriverActivitySlot.CoDriver ? 2 : e.Activity.Slot == DriverActivitySlot.Driver ? 1 : 0;
                    bool card = e.Source.Source.SourceType == DriverDataSourceType.Card;
                    bool vehicle = e.Source.Source.SourceType == DriverDataSourceType.Vehicle;
                    bool part = vehicle && e.Source.Vehicles.Any(v => v.VehicleIdentificationNumber == vin);
                    bool missing = e.Activity.CardState == DriverActivityCardState.Unknown;
                    var index = new RegulationIndex(
                        card && e.Activity.CardState == DriverActivityCardState.Inserted ? slot : 0,
                        card && e.Activity.CardState == DriverActivityCardState.Manual ? slot : 0,
                        vehicle && !part ? slot : 0,
                        part ? slot : 0,
                        missing);
                    data.Records.Add(new DataRecord
                    {
                        Time = new ReportTime(begin < time ? time : begin),
                        TimeBegin = new ReportTime(begin),
                        TimeEnd = new ReportTime(until),
                        Flags = missing ? DriverRegulationFlags.Missing : DriverRegulationFlags.None,
                        RegulationIndex = index,
                        Event = (store.Driver?.DriverData?.Sources ?? []).SelectMany(s => s.DriverCardEventsInternal.Dictionary.Keys)
                            .Where(k => (DateTime)k.TimeBegin >= begin && (DateTime)k.TimeBegin < until).Select(k => (EventFaultType?)k.Type).FirstOrDefault(),
                        CardNumber = card ? e.Source.Source.SourceName : "",
                        ExtendedSerialNumber = vehicle ? e.Source.Source.SourceName : "",
                    });
                }
            }
            data.Records.Sort((a, b) => a.TimeBegin!.Value.Time.CompareTo(b.TimeBegin!.Value.Time));
            return Task.FromResult(data.Records.Count == 0 ? null : new RegulationReport(data));
        }
    }
}
