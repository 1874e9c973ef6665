/*
 * Converts a driver data source and its vehicles into lists of one-line text rows, and back again.
 * FromSource and FromVehicle sort each internal dictionary by key and format every entry as a time
 * stamp followed by space-separated fields. ToSource and ToVehicle split those rows with
 * ExportLine and rebuild the dictionaries, throwing InvalidDataException on malformed time or enum
 * text. Activity and documented-period times are written to the minute and all other times to the
 * second. DriverEvaluationExpectations and DriverEvaluationExpectedMessage only hold norms and
 * expected messages; nothing in this file fills them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace lornerex.NorvaBex.API.Interface
{
    /// <summary>
    /// DriverDataSource flattened in one-liner text rows; milliseconds lost.
    /// </summary>
    public class DriverEvaluationExportSource
    {
        /// <summary>
        /// FromSource builds this with only SourceType, SourceGeneration and SourceName, and
        /// ToSource passes it to the rebuilt source and reads its Identity from it.
        /// </summary>
        public DriverDataSourceIdentification Source { get; set; } = new DriverDataSourceIdentification();
        /// <summary>
        /// LastDownload and TimeEnd are copied as DateTime values and never pass through ExportLine
        /// formatting.
        /// </summary>
        public System.DateTime LastDownload { get; set; } = System.DateTime.MinValue;
        public System.DateTime TimeEnd { get; set; } = System.DateTime.MinValue;

        /// <summary>
        /// Each row is '&lt;minute time&gt; &lt;type&gt;[ codriver][ crew][ manual|unknown][
        /// open]', as built by ActivityText; when read back, the flag words may appear in any
        /// order.
        /// </summary>
        public List<string> Activities { get; set; } = new List<string>();
        /// <summary>
        /// Rows are '&lt;begin&gt; / &lt;end&gt;', both to the minute, so the seconds of the stored
        /// times are dropped.
        /// </summary>
        public List<string> Documented { get; set; } = new List<string>();
        public List<string> WorkPeriods { get; set; } = new List<string>();
        /// <summary>
        /// Rows are '&lt;time&gt; &lt;latitude&gt; &lt;longitude&gt; &lt;accuracy&gt;
        /// &lt;source&gt;', with degrees written to seven decimals by GnssText.
        /// </summary>
        public List<string> Gnss { get; set; } = new List<string>();
        public List<string> Nations { get; set; } = new List<string>();
        public List<string> LoadUnload { get; set; } = new List<string>();
        public List<string> LoadTypes { get; set; } = new List<string>();
        /// <summary>
        /// Rows are '&lt;begin&gt; / &lt;end&gt; &lt;type&gt;[ &lt;registration&gt;]', with both
        /// times to the second; the registration may itself contain spaces.
        /// </summary>
        public List<string> CardEvents { get; set; } = new List<string>();
        public List<string> SpecialConditions { get; set; } = new List<string>();
        public List<DriverEvaluationExportVehicle> Vehicles { get; set; } = new List<DriverEvaluationExportVehicle>();

        //---------------------------------------------------------------

        public static DriverEvaluationExportSource FromSource(DriverDataSource s)
        {
            // Each dictionary is sorted before formatting, so rows come out in ascending key
            // order: activities by the key's int cast, card events by their begin time, and the
            // rest by the key's DateTime cast. Values written with ToString are parsed back by
            // ToSource as enum names.
            return new DriverEvaluationExportSource
            {
                Source = new DriverDataSourceIdentification
                {
                    SourceType = s.Source.SourceType,
                    SourceGeneration = s.Source.SourceGeneration,
                    SourceName = s.Source.SourceName
                },
                LastDownload = s.LastDownload,
                TimeEnd = s.TimeEnd,
                Activities = s.ActivitiesInternal.Dictionary.OrderBy(kv => (int)kv.Key).Select(kv => ExportLine.Min(kv.Key) + " " + ActivityText(kv.Value)).ToList(),
                Documented = s.DocumentedPeriodsInternal.Items.Select(i => ExportLine.Min(i.TimeBegin) + " / " + ExportLine.Min(i.TimeEnd)).ToList(),
                WorkPeriods = s.WorkPeriodsInternal.Dictionary.OrderBy(kv => (System.DateTime)kv.Key).Select(kv => ExportLine.Sec(kv.Key) + " " + kv.Value.ToString()).ToList(),
                Gnss = s.GNSSPositionsInternal.Dictionary.OrderBy(kv => (System.DateTime)kv.Key).Select(kv => ExportLine.Sec(kv.Key) + " " + GnssText(kv.Value)).ToList(),
                Nations = s.NationsAndRegionsInternal.Dictionary.OrderBy(kv => (System.DateTime)kv.Key).Select(kv => $"{ExportLine.Sec(kv.Key)} {kv.Value.Nation} {kv.Value.Region} {kv.Value.Source}").ToList(),
                LoadUnload = s.LoadUnloadOperationsInternal.Dictionary.OrderBy(kv => (System.DateTime)kv.Key).Select(kv => ExportLine.Sec(kv.Key) + " " + kv.Value.ToString()).ToList(),
                LoadTypes = s.LoadTypeEntriesInternal.Dictionary.OrderBy(kv => (System.DateTime)kv.Key).Select(kv => ExportLine.Sec(kv.Key) + " " + kv.Value.ToString()).ToList(),
                CardEvents = s.DriverCardEventsInternal.Dictionary.OrderBy(kv => (System.DateTime)kv.Key.TimeBegin).Select(kv => ExportLine.Sec(kv.Key.TimeBegin) + " / " + ExportLine.Sec(kv.Value.TimeEnd) + " " + kv.Key.Type.ToString() + (string.IsNullOrEmpty(kv.Value.VehicleRegistrationIdentification) ? "" : " " + kv.Value.VehicleRegistrationIdentification)).ToList(),
                SpecialConditions = s.SpecificConditionsInternal.Dictionary.OrderBy(kv => (System.DateTime)kv.Key).Select(kv => ExportLine.Sec(kv.Key) + " " + kv.Value.ToString()).ToList(),
                Vehicles = s.Vehicles.Select(DriverEvaluationExportVehicle.FromVehicle).ToList()
            };
        }

        //---------------------------------------------------------------

        private static string ActivityText(DriverActivity a)
        {
            // Flags are appended after the type name in a fixed order. Manual and unknown both
            // come from CardState, so at most one of them is written. Example: a co-driver, crew,
            // manual, open activity gives '<Type> codriver crew manual open'.
            string t = a.Type.ToString();
            if (a.Slot == DriverActivitySlot.CoDriver)
                t += " codriver";
            if (a.WorkMode == DriverActivityWorkMode.Crew)
                t += " crew";
            if (a.CardState == DriverActivityCardState.Manual)
                t += " manual";
            if (a.CardState == DriverActivityCardState.Unknown)
                t += " unknown";
            if (a.IsSessionOpen)
                t += " open";
            return t;
        }

        private static string GnssText(GNSSPosition p)
        {
            // The stored integers hold degrees times 1e7, shifted by +90 and +180. Example:
            // LatitudeInt 1400000000 gives 1400000000 / 1e7 - 90 = 50.0000000. Seven decimals keep
            // the full 1e-7 step, and the invariant culture writes the '.' that ToSource parses.
            return string.Format(CultureInfo.InvariantCulture, "{0:0.0000000} {1:0.0000000} {2} {3}",
                p.LatitudeInt / 1e7 - 90,
                p.LongitudeInt / 1e7 - 180,
                p.AccuracyByte,
                p.Source);
        }

        public DriverDataSource ToSource()
        {
            var s = new DriverDataSource
            {
                Source = Source,
                LastDownload = LastDownload,
                TimeEnd = TimeEnd
            };
            s.Identity = Source.Identity;

            // Rows are applied in list order through the dictionary indexer, so a later row with
            // the same time replaces an earlier one instead of throwing.
            foreach (var line in Activities)
            {
                var f = ExportLine.Split(line);
                // f[0] is the time and f[1] the type; the flag words are matched anywhere in the
                // row with Contains. Missing words give Driver, Inserted, SoloDriver and a closed
                // session. If both manual and unknown appear, manual wins.
                s.ActivitiesInternal.Dictionary[(SmallTime)ExportLine.Time(f[0])] = new DriverActivity(
                    ExportLine.Enum<DriverActivityType>(f[1]),
                    f.Contains("codriver") ? DriverActivitySlot.CoDriver : DriverActivitySlot.Driver,
                    f.Contains("manual") ? DriverActivityCardState.Manual :
                        f.Contains("unknown") ? DriverActivityCardState.Unknown : DriverActivityCardState.Inserted,
                    f.Contains("crew") ? DriverActivityWorkMode.Crew : DriverActivityWorkMode.SoloDriver,
                    f.Contains("open"));
            }

            foreach (var line in Documented)
            {
                // Any text after the end time is ignored.
                var (b, e, _) = ExportLine.Range(line);
                s.DocumentedPeriodsInternal.Items.Add(new SmallTimeInterval((SmallTime)b, (SmallTime)e));
            }

            foreach (var line in WorkPeriods)
            {
                var f = ExportLine.Split(line);
                s.WorkPeriodsInternal.Dictionary[(MediumTime)ExportLine.Time(f[0])] = ExportLine.Enum<DriverWorkPeriodType>(f[1]);
            }

            foreach (var line in Gnss)
            {
                var f = ExportLine.Split(line);
                s.GNSSPositionsInternal.Dictionary[(MediumTime)ExportLine.Time(f[0])] = new GNSSPosition
                {
                    LatitudeInt = (int)System.Math.Round((double.Parse(f[1], CultureInfo.InvariantCulture) + 90) * 1e7),
                    LongitudeInt = (uint)System.Math.Round((double.Parse(f[2], CultureInfo.InvariantCulture) + 180) * 1e7),
                    AccuracyByte = byte.Parse(f[3], CultureInfo.InvariantCulture),
                    Source = ExportLine.Enum<GNSSSource>(f[4])
                };
            }

            foreach (var line in Nations)
            {
                var f = ExportLine.Split(line);
                s.NationsAndRegionsInternal.Dictionary[(MediumTime)ExportLine.Time(f[0])] = new NationAndRegion
                {
                    Nation = ExportLine.Enum<Nation>(f[1]),
                    Region = ExportLine.Enum<Region>(f[2]),
                    Source = ExportLine.Enum<NationAndRegionSource>(f[3])
                };
            }

            foreach (var line in LoadUnload)
            {
                var f = ExportLine.Split(line);
                s.LoadUnloadOperationsInternal.Dictionary[(MediumTime)ExportLine.Time(f[0])] = ExportLine.Enum<LoadUnloadOperation>(f[1]);
            }

            foreach (var line in LoadTypes)
            {
                var f = ExportLine.Split(line);
                s.LoadTypeEntriesInternal.Dictionary[(MediumTime)ExportLine.Time(f[0])] = ExportLine.Enum<LoadType>(f[1]);
            }

            foreach (var line in CardEvents)
            {
                // The text after the end time holds the type and an optional registration. The
                // words after the type are joined back into the registration with single spaces.
                var (b, e, rest) = ExportLine.Range(line);
                var f = ExportLine.Split(rest);
                // The key combines begin time and type, so two rows with the same begin and type
                // overwrite each other.
                s.DriverCardEventsInternal.Dictionary[new EventFaultKey((MediumTime)b, ExportLine.Enum<EventFaultType>(f[0]))] = new DriverCardEvent
                {
                    TimeEnd = (MediumTime)e,
                    VehicleRegistrationIdentification = f.Length > 1 ? string.Join(" ", f.Skip(1)) : ""
                };
            }

            foreach (var line in SpecialConditions)
            {
                var f = ExportLine.Split(line);
                s.SpecificConditionsInternal.Dictionary[(MediumTime)ExportLine.Time(f[0])] = ExportLine.Enum<SpecificConditionType>(f[1]);
            }

            // Vehicles are rebuilt one by one with ToVehicle and appended in list order.
            foreach (var v in Vehicles)
                s.Vehicles.Add(v.ToVehicle());

            return s;
        }
    }

    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------

    public class DriverEvaluationExportVehicle
    {
        public string Identity { get; set; }
        public string VehicleRegistrationNation { get; set; } = "";
        public string VehicleNumber { get; set; } = "";
        public string VehicleIdentificationNumber { get; set; } = "";

        /// <summary>
        /// Rows are '&lt;time&gt; in' or '&lt;time&gt; out', to the second.
        /// </summary>
        public List<string> CardInsertions { get; set; } = new List<string>();
        public List<string> Odometer { get; set; } = new List<string>();

        public static DriverEvaluationExportVehicle FromVehicle(DriverDataVehicle v)
        {
            return new DriverEvaluationExportVehicle
            {
                Identity = v.Identity,
                VehicleRegistrationNation = v.VehicleRegistrationNation,
                VehicleNumber = v.VehicleNumber,
                VehicleIdentificationNumber = v.VehicleIdentificationNumber,
                CardInsertions = v.CardInsertionsInternal.Dictionary.OrderBy(kv => (System.DateTime)kv.Key).Select(kv => ExportLine.Sec(kv.Key) + (kv.Value ? " in" : " out")).ToList(),
                Odometer = v.OdometerValuesInternal.Dictionary.OrderBy(kv => (System.DateTime)kv.Key).Select(kv => ExportLine.Sec(kv.Key) + " " + kv.Value.ToString(CultureInfo.InvariantCulture)).ToList()
            };
        }

        public DriverDataVehicle ToVehicle()
        {
            var v = new DriverDataVehicle
            {
                Identity = Identity,
                VehicleRegistrationNation = VehicleRegistrationNation,
                VehicleNumber = VehicleNumber,
                VehicleIdentificationNumber = VehicleIdentificationNumber
            };

            foreach (var line in CardInsertions)
            {
                var f = ExportLine.Split(line);
                // Only the exact, case-sensitive word 'in' gives true; any other second word,
                // including 'out', gives false.
                v.CardInsertionsInternal.Dictionary[(MediumTime)ExportLine.Time(f[0])] = f[1] == "in";
            }

            foreach (var line in Odometer)
            {
                var f = ExportLine.Split(line);
                // uint.Parse throws on negative, fractional or out-of-range text.
                v.OdometerValuesInternal.Dictionary[(MediumTime)ExportLine.Time(f[0])] = uint.Parse(f[1], CultureInfo.InvariantCulture);
            }

            return v;
        }
    }

    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------

    /// <summary>
    /// Expected messages.
    /// </summary>
    public class DriverEvaluationExpectations
    {
        public List<string> Norms { get; set; } = new List<string>();
        public List<DriverEvaluationExpectedMessage> Messages { get; set; } = new List<DriverEvaluationExpectedMessage>();
    }

    public class DriverEvaluationExpectedMessage
    {
        public string Norm { get; set; } = "";
        public System.DateTime At { get; set; }
        public System.Nullable<MessageSeverity> Severity { get; set; }
        public string Message { get; set; } = "";
        public string Comment { get; set; } = "";
    }

    //-----------------------------------------------------------------------

    /// <summary>
    /// One-liner helpers: UTC, no milliseconds.
    /// </summary>
    internal static class ExportLine
    {
        /// <summary>
        /// The 'T' and 'Z' are literal text, so no time zone conversion happens when formatting and
        /// the caller's value is written as it stands. Example: 05:06:59 formats as '…T05:06Z'
        /// under FMT_MIN.
        /// </summary>
        private const string FMT_MIN = "yyyy-MM-dd'T'HH:mm'Z'";
        private const string FMT_SEC = "yyyy-MM-dd'T'HH:mm:ss'Z'";
        /// <summary>
        /// Range searches only for the trimmed '/', so the spaces around it are optional when
        /// reading.
        /// </summary>
        public const string RANGE = " / ";

        public static string Min(System.DateTime t)
        {
            return t.ToString(FMT_MIN, CultureInfo.InvariantCulture);
        }

        public static string Sec(System.DateTime t)
        {
            return t.ToString(FMT_SEC, CultureInfo.InvariantCulture);
        }

        public static string[] Split(string line)
        {
            // Splits on single spaces, then trims the entries and drops empty ones, so runs of
            // spaces never produce empty fields.
            return line.Split(' ', System.StringSplitOptions.TrimEntries | System.StringSplitOptions.RemoveEmptyEntries);
        }

        public static System.DateTime Time(string text)
        {
            // Both formats are accepted anywhere. AssumeUniversal together with AdjustToUniversal
            // reads the text as UTC without shifting the clock value.
            if (System.DateTime.TryParseExact(text, new[] { FMT_MIN, FMT_SEC }, CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal, out var t))
                return System.DateTime.SpecifyKind(t, System.DateTimeKind.Utc);
            // A bad time throws with the offending text, which aborts the whole ToSource or
            // ToVehicle call.
            throw new InvalidDataException("Export : wrong time '" + text + "'");
        }

        public static T Enum<T>(string text) where T : struct, System.Enum
        {
            // Parsing ignores case; Enum.TryParse also accepts numeric text and comma-separated
            // names.
            if (System.Enum.TryParse<T>(text, true, out var v))
                return v;
            throw new InvalidDataException($"Export : wrong value '{text}' ({typeof(T).Name})");
        }

        /// <summary>
        /// "begin / end rest..."
        /// </summary>
        public static (System.DateTime begin, System.DateTime end, string rest) Range(string line)
        {
            // p is the first ordinal '/' in the line. The begin time is the trimmed text before
            // it. The text after it is split so that f[0] is the end time and the remaining fields
            // are rejoined with single spaces as rest. Example: 'A / B X Y' gives begin A, end B
            // and rest 'X Y'.
            int p = line.IndexOf(RANGE.Trim(), System.StringComparison.Ordinal);
            if (p < 0)
                throw new InvalidDataException("Export : range expected '" + line + "'");

            var b = Time(line.Substring(0, p).Trim());
            var f = Split(line.Substring(p + 1));
            return (b, Time(f[0]), string.Join(" ", f.Skip(1)));
        }
    }
}
