/*
 * Builds a per-driver timeline from a set of parts: regulations, card records, activities, shifts,
 * night work and documents. The private constructor creates all the parts once from the options.
 * Regulations are shared by the activity, shift and night-work parts, and the activity part feeds
 * the shift builder. Most public queries pass a UTC range straight to one part. Summarize combines
 * several parts to total worked time, split the idle time of shifts, and assign worked time to
 * night, weekends and holidays.
 */
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.Reports.Data
{
    /// <summary>Nastavenia vyhodnocovania.</summary>
    public sealed class DriverTimelineOptions
    {
        /// <summary>Katalóg regulácií.</summary>
        public RegulationInfo[] Catalog { get; set; } = [];

        /// <summary>
        /// Has no initializer, so unless it is set it holds the enum's default value when passed to
        /// the activities part.
        /// </summary>
        public ActivitySource ActivitySource { get; set; }

        /// <summary>Začiatok nočnej práce, default 22:00.</summary>
        public TimeSpan NightBegin { get; set; } = new(22, 0, 0);

        /// <summary>Koniec nočnej práce, default 6:00.</summary>
        public TimeSpan NightEnd { get; set; } = new(6, 0, 0);

        /// <summary>Dátumy sviatkov.</summary>
        public IReadOnlyCollection<DateTime> Holidays { get; set; } = [];
    }

    /// <summary>Časová os vodiča: činnosti, služby, prestávky, dokumenty, nočná práca.</summary>
    public sealed class DriverTimeline
    {
        private readonly Driver driver;
        private readonly DriverTimelineOptions options;
        /// <summary>
        /// This one instance is passed to the activities, shift and night-work parts, so they all
        /// use the same regulation periods and time zones.
        /// </summary>
        private readonly DriverTimelineParts.Regulations regulations;
        private readonly DriverTimelineParts.CardRecords cardRecords;
        private readonly DriverTimelineParts.Activities activities;
        private readonly DriverTimelineParts.Shifts shiftBuilder;
        private readonly DriverTimelineParts.NightWork nightWork;
        private readonly DriverTimelineParts.Documents documents;
        /// <summary>
        /// Holds only date parts, so lookups ignore the time of day.
        /// </summary>
        private readonly HashSet<DateTime> holidays;

        /// <summary>
        /// Construction order matters: regulations and cardRecords must exist before activities
        /// takes them, and activities must exist before the shift builder.
        /// </summary>
        private DriverTimeline(Driver driver, DriverTimelineOptions options)
        {
            this.driver = driver;
            this.options = options;
            regulations = new DriverTimelineParts.Regulations(driver, options.Catalog);
            cardRecords = new DriverTimelineParts.CardRecords(driver);
            activities = new DriverTimelineParts.Activities(driver, regulations, cardRecords, options.ActivitySource);
            shiftBuilder = new DriverTimelineParts.Shifts(regulations, activities);
            nightWork = new DriverTimelineParts.NightWork(regulations, options.NightBegin, options.NightEnd);
            documents = new DriverTimelineParts.Documents(driver);
            // Keeping only .Date lets 2024-12-24 08:30 and 2024-12-24 00:00 count as the same
            // holiday, and repeated dates collapse into one entry.
            holidays = [.. options.Holidays.Select(d => d.Date)];
        }

        /// <summary>
        /// Adds nothing beyond the private constructor; each call builds a new set of parts.
        /// </summary>
        public static DriverTimeline Create(Driver driver, DriverTimelineOptions options) => new(driver, options);

        /// <summary>Evaluovaný Driver.</summary>
        public Driver Driver => driver;

        /// <summary>Stav evaluácie.</summary>
        public EvaluationStatus Status
        {
            get
            {
                // With no evaluation the result is Missing. A state of Ok gives UpToDate, and
                // every other state gives Outdated.
                if (driver.Evaluation is null)
                    return EvaluationStatus.Missing;
                return driver.Evaluation.State == DriverEvaluationState.Ok ? EvaluationStatus.UpToDate : EvaluationStatus.Outdated;
            }
        }

        /// <summary>Časová zóna platná v danom okamihu (UTC).</summary>
        public TimeZoneInfo ZoneAt(DateTime utc) => regulations.GetTimeZone(utc);

        /// <summary>Regulačné obdobia pre zvolenú skupinu a rozsah.</summary>
        public IReadOnlyList<RegulationPeriod> RegulationPeriods(RegulationGroup group, DateTime from, DateTime to) =>
            regulations.GetPeriods(group, RegulationScope.Settlement, from, to);

        /// <summary>Kalendárne dni rozsahu v zóne platnej na jeho začiatku.</summary>
        public IReadOnlyList<TimeInterval> Days(DateTime from, DateTime to) =>
            TimeTools.SplitDays(from, to, ZoneAt(from));

        /// <summary>Činnosť vodiča v danom UTC rozsahu.</summary>
        public IReadOnlyList<ActivityInterval> Activities(DateTime from, DateTime to) =>
            activities.GetActivities(from, to);

        /// <summary>Služby v danom rozsahu podľa spôsobu výberu.</summary>
        public IReadOnlyList<Shift> Shifts(DateTime from, DateTime to, ShiftSelection select = ShiftSelection.StartsInRange) =>
            shiftBuilder.GetShifts(from, to, select);

        /// <summary>Bezpečnostné prestávky v danom rozsahu.</summary>
        public IReadOnlyList<TimeInterval> SafetyBreaks(DateTime from, DateTime to) =>
            shiftBuilder.GetUncoveredSafetyRests(from, to);

        /// <summary>Obdobia nočnej práce v danom rozsahu.</summary>
        public IReadOnlyList<TimeInterval> NightPeriods(DateTime from, DateTime to) =>
            nightWork.GetBreaks(from, to);

        /// <summary>Dokumenty v danom UTC rozsahu.</summary>
        public IReadOnlyList<DocumentInterval> Documents(DateTime from, DateTime to) =>
            documents.GetDocuments(from, to);

        /// <summary>Použitie vozidiel v danom rozsahu.</summary>
        public IReadOnlyList<VehicleUse> Vehicles(DateTime from, DateTime to) =>
            cardRecords.GetVehicleUses(from, to);

        /// <summary>Stavy z karty vodiča v danom rozsahu.</summary>
        public IReadOnlyList<StateInterval> States(DateTime from, DateTime to) =>
            cardRecords.GetStates(from, to);

        /// <summary>Značky začiatku a konca služby v danom rozsahu.</summary>
        public IReadOnlyList<ShiftMark> ShiftMarks(DateTime from, DateTime to) =>
            cardRecords.GetShiftMarks(from, to);

        /// <summary>Služba ohraničená najbližšími značkami začiatku a konca, vzdialenými najviac <paramref name="tolerance"/> od začiatku služby a od začiatku odpočinku. Ak niektorá chýba alebo koniec nie je po začiatku, <c>null</c>.</summary>
        public TimeInterval? MarkedShift(Shift shift, TimeSpan tolerance)
        {
            // One query covers both search windows. For a shift from 08:00 with rest beginning at
            // 16:00 and a 15-minute tolerance, it reads marks from 07:45 to 16:15.
            var marks = cardRecords.GetShiftMarks(shift.From - tolerance, shift.RestBegin + tolerance);
            // Keeps marks of the requested kind within tolerance on either side and takes the
            // closest one. The cast to nullable makes FirstOrDefault return null instead of a
            // default mark when nothing matches.
            static ShiftMark? Nearest(List<ShiftMark> marks, bool isBegin, DateTime time, TimeSpan tolerance)
                => marks.Where(m => m.IsBegin == isBegin && (m.Time - time).Duration() <= tolerance)
                    .OrderBy(m => (m.Time - time).Duration()).Select(m => (ShiftMark?)m).FirstOrDefault();
            var begin = Nearest(marks, true, shift.From, tolerance);
            var end = Nearest(marks, false, shift.RestBegin, tolerance);
            // A begin mark at 08:05 and an end mark at 16:10 give 08:05–16:10. An end at or before
            // the begin gives null.
            return begin is null || end is null || end.Value.Time <= begin.Value.Time
                ? null
                : new TimeInterval(begin.Value.Time, end.Value.Time);
        }

        /// <summary>Určí, či je dátum sviatkom.</summary>
        public bool IsHoliday(DateTime localDate) => holidays.Contains(localDate.Date);

        /// <summary>Z prestávok každej služby vezme od začiatku najviac <paramref name="limit"/>.</summary>
        private List<TimeInterval> LimitSafetyBreaks(List<Shift> shifts, TimeSpan limit)
        {
            // The budget restarts at limit for every shift, so the cap is per shift and not per
            // call.
            var result = new List<TimeInterval>();
            foreach (var shift in shifts)
            {
                var remaining = limit;
                // Queries the whole shift span rather than the caller's range, so the cap falls on
                // the shift's earliest breaks even if they lie outside the range.
                foreach (var safetyBreak in shiftBuilder.GetUncoveredSafetyRests(shift.From, shift.RestBegin).OrderBy(x => x.From))
                {
                    if (remaining <= TimeSpan.Zero)
                        break;
                    // With a 30-minute limit and breaks of 20 and 25 minutes, the first is kept
                    // whole and the second is cut to its first 10 minutes.
                    var take = safetyBreak.Length < remaining ? safetyBreak.Length : remaining;
                    result.Add(new TimeInterval(safetyBreak.From, safetyBreak.From + take));
                    remaining -= take;
                }
            }
            return result;
        }

        /// <summary>Vypočíta súhrny za rozsah podľa zadaných pravidiel.</summary>
        public WorkSummary Summarize(DateTime from, DateTime to, SummaryRules rules)
        {
            var raw = activities.GetActivities(from, to);
            var docs = documents.GetDocuments(from, to);
            var uncoveredSafetyRests = shiftBuilder.GetUncoveredSafetyRests(from, to);
            // The one-hour margin lets breaks that cross the range edges be measured at full
            // length before the short-break test. Example: a break from 10:50 to 11:10 with from
            // at 11:00 lasts 20 minutes, so it is not short under a 15-minute limit, although its
            // clipped part would be.
            var margin = TimeSpan.FromHours(1);
            // Merging joins adjacent break records into one break before their length is judged.
            var neighbourhood = activities.GetActivities(from - margin, to + margin).Where(a => a.Type == WorkActivity.Break).Select(a => new TimeInterval(a.From, a.To)).Merge();
            // Safety rests over the same widened range are subtracted, so break time already
            // covered by a safety rest is not counted again as a short break.
            var neighbourShifts = shiftBuilder.GetUncoveredSafetyRests(from - margin, to + margin);
            var shortBreaks = rules.ShortBreakLimit > TimeSpan.Zero
                ? neighbourhood.Subtract(neighbourShifts).Where(a => a.Length < rules.ShortBreakLimit).Clip(from, to).ToList()
                : [];
            // Overlapping selection includes shifts that start before from, so their breaks and
            // idle time still count inside the range.
            var selected = shiftBuilder.GetShifts(from, to, ShiftSelection.Overlapping);
            // With a limit, breaks are capped per shift and then clipped to the range; without
            // one, all uncovered safety rests in the range are used.
            var safety = rules.SafetyBreakLimit is { } limit
                ? LimitSafetyBreaks(selected, limit).Clip(from, to).ToList()
                : uncoveredSafetyRests;
            List<TimeInterval> ActivityIntervals(WorkActivity type) => raw.Where(x => x.Type == type).Select(x => new TimeInterval(x.From, x.To)).ToList();
            List<TimeInterval> DocumentIntervals(params DriverDocumentType[] types) => docs.Where(d => types.Contains(d.Type)).Select(x => new TimeInterval(x.From, x.To)).ToList();
            var driving = ActivityIntervals(WorkActivity.Driving);
            var other = ActivityIntervals(WorkActivity.OtherWork);
            var availability = ActivityIntervals(WorkActivity.Availability);
            // Document intervals join the activity lists, so requested holiday, training and
            // accompanying also enter Worked when their categories are enabled.
            if (rules.Documents)
            {
                other.AddRange(DocumentIntervals(DriverDocumentType.HolidayRequested, DriverDocumentType.Training));
                availability.AddRange(DocumentIntervals(DriverDocumentType.Accompany));
            }
            var business = new WorkSummary();
            business.Driving = driving.Sum();
            business.OtherWork = other.Sum();
            business.Availability = availability.Sum();
            business.Breaks = ActivityIntervals(WorkActivity.Break).Sum();
            business.SafetyBreaks = safety.Sum();
            business.ShortBreaks = shortBreaks.Sum();
            business.Vacation = DocumentIntervals(DriverDocumentType.Holiday).Sum();
            business.SickLeave = DocumentIntervals(DriverDocumentType.Sick).Sum();
            // Raw if any activity in the range comes from the raw source, otherwise Analog, which
            // includes an empty range.
            business.ActivitySource = raw.Any(a => a.Source == ActivitySource.Raw) ? ActivitySource.Raw : ActivitySource.Analog;
            // Only categories enabled in rules add to worked time. Short breaks are added whenever
            // their limit is positive.
            var worked = new List<TimeInterval>();
            if (rules.Driving)
            {
                worked.AddRange(driving);
            }
            if (rules.OtherWork)
            {
                worked.AddRange(other);
            }
            if (rules.Availability)
            {
                worked.AddRange(availability);
            }
            if (rules.SafetyBreaks)
            {
                worked.AddRange(safety);
            }
            if (rules.ShortBreakLimit > TimeSpan.Zero)
            {
                worked.AddRange(shortBreaks);
            }
            // Merging keeps overlaps out of the total, for example a training document lying over
            // recorded other work.
            worked = worked.Merge();
            business.Worked = worked.Sum();
            // Neodpracovaný čas služieb sa delí na pohotovosť, prestávky a odpočinok; zvyšok je iný.
            var idle = selected.Select(a => new TimeInterval(a.From, a.RestBegin)).ToList().Clip(from, to).Subtract(worked);
            // Idle is the shift span from start to rest begin, clipped to the range, minus worked
            // time.
            business.NotWorkedAvailability = idle.SumOverlap(availability);
            business.NotWorkedBreaks = idle.SumOverlap(ActivityIntervals(WorkActivity.Break));
            business.NotWorkedRest = idle.SumOverlap(ActivityIntervals(WorkActivity.Rest));
            business.NotWorkedOther = idle.Sum() - business.NotWorkedAvailability - business.NotWorkedBreaks - business.NotWorkedRest;
            // The three overlap sums can together exceed idle, so the remainder is clamped so it
            // never goes below zero.
            if (business.NotWorkedOther < TimeSpan.Zero)
            {
                business.NotWorkedOther = TimeSpan.Zero;
            }
            // Night windows come from the night-work part, built from NightBegin and NightEnd.
            business.WorkedAtNight = worked.SumOverlap(nightWork.GetBreaks(from, to));
            // One zone, taken at the start of the range, is used for the whole range, even if the
            // zone changes inside it.
            var zone = ZoneAt(from);
            if (rules.DayAttribution == DayAttribution.WholeByStart)
            {
                // Celý odpracovaný čas sa pripíše dňu začiatku rozsahu.
                var day = from.LocalDate(zone);
                // The checks are independent, so a Saturday that is also a holiday gets the full
                // worked time in both totals.
                if (day.DayOfWeek == DayOfWeek.Saturday)
                    business.WorkedSaturday = business.Worked;
                if (day.DayOfWeek == DayOfWeek.Sunday)
                    business.WorkedSunday = business.Worked;
                if (IsHoliday(day))
                    business.WorkedOnHoliday = business.Worked;
            }
            else
            {
                // Worked time is split by local day windows. A shift worked from 22:00 Saturday to
                // 02:00 Sunday gives 2 hours to Saturday and 2 hours to Sunday.
                business.WorkedSaturday = worked.SumOverlap(TimeTools.DayWindows(from, to, zone, d => d.DayOfWeek == DayOfWeek.Saturday));
                business.WorkedSunday = worked.SumOverlap(TimeTools.DayWindows(from, to, zone, d => d.DayOfWeek is DayOfWeek.Sunday));
                business.WorkedOnHoliday = worked.SumOverlap(TimeTools.DayWindows(from, to, zone, IsHoliday));
            }
            return business;
        }
    }
}
