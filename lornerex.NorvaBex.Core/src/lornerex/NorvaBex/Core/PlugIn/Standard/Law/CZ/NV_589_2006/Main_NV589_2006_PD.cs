/*
 * Checks a roster against the PD variant of the regulation, which looks at working time rather
 * than driving. PrepareActivities reduces the tachograph records to alternating work and rest
 * periods and adds the invalid breaks found by the standard plug-in. BuildDays takes its day
 * boundaries from the days already built by rosters that use the standard jobs, so those rosters
 * must be processed first. Each day is then checked for daily work limits, with a lower limit when
 * there is enough night work, and AnalysePeriods checks average weekly work.
 */
using System;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.Core.Model;
using lornerex.NorvaBex.Core.Model.Work;
using lornerex.NorvaBex.PlugIn;

namespace lornerex.NorvaBex.Core.PlugIn.Standard.Law.CZ.NV_589_2006
{

    class Main_NV589_2006_PD : PlugInCore
    {
        /// <summary>
        /// Number of weeks passed to AverageWork.Exceeded when checking the average.
        /// </summary>
        private const int AverageWeeks = 26;

        public override String Author => Loc.cLoad.Core_PD_Author;

        public override String Company => Loc.cLoad.Core_Publisher;

        public override String Name => (string)locMessages.n_589_MHD_PD_norma;

        public override Jobs Jobs => new NV_589_2006_PD_Jobs();

        protected override void PrepareActivities(DataDuty _d, Roster R)
        {
            IntervalList duties = new IntervalList();
            ITacho begin = null;
            foreach (ITacho item in _d.TachoRecords)
            {
                // A duty begins at the first record that is neither rest nor off-duty. It ends at
                // the start of the next rest or off-duty record, and a duty still open when the
                // records run out is not added.
                if (begin == null && ((Tacho)item).Name != Loc.cLoad.Act_Rest && ((Tacho)item).Name != Loc.cLoad.Act_OffDuty)
                {
                    begin = item;
                }
                if (begin != null)
                {
                    if (((Tacho)item).Name == Loc.cLoad.Act_Rest || ((Tacho)item).Name == Loc.cLoad.Act_OffDuty)
                    {
                        duties.Add(new Duty(((Tacho)begin).Start, ((Tacho)item).Start));
                        begin = null;
                    }
                }
            }

            R.Activities.Clear();
            duties.Merge(true);
            foreach (Duty duty in duties.Items)
            {
                // Activities are rebuilt from scratch as one work entry at each duty start and one
                // rest entry at each duty end, after overlapping duties are merged.
                R.Activities.Add(duty.From, duty.From, Loc.cLoad.Act_Work, false);
                R.Activities.Add(duty.To, duty.From, Loc.cLoad.Act_Rest, true);
            }

            foreach (Roster roster in _d.Rosters)
            {
                if (roster.PlugIn.Jobs is NV_589_2006_Jobs)
                {
                    foreach (BreakItem item in roster.Breaks.Items)
                    {
                        // Invalid breaks found by the standard plug-in are added as other work, so
                        // that time counts toward the work totals.
                        if (!item.IsValid)
                        {
                            R.Activities.Add(item.From, item.From, Loc.cLoad.Act_OtherWork, false);
                            R.Activities.Add(item.To, item.From, Loc.cLoad.Act_Rest, true);
                        }
                    }
                }
            }
            R.Activities.Finish(true);
        }

        public override void BuildDays(DataDuty _d, Roster R)
        {
            R.Days.Clear();
            IntervalList days = new IntervalList();
            foreach (Roster roster in _d.Rosters)
            {
                // Only rosters using the standard jobs supply days, each one spanning its start to
                // WorkEnd. With no such roster, R.Days stays empty.
                if (roster.PlugIn.Jobs is NV_589_2006_Jobs)
                {
                    foreach (cCompleteDay day in roster.Days)
                    {
                        days.Add(new Duty(day.Start, day.WorkEnd));
                    }
                }
            }

            foreach (Duty duty in days.Items)
            {
                cCompleteDay day = new cCompleteDay(R, duty.From);
                day.End = duty.To;
                // IsCopied marks the day as taken from another roster rather than built here.
                day.IsCopied = true;
                R.Days.Add(day);
            }
        }

        /// <summary>
        /// This override leaves week processing empty, so no week intervals or weekly-rest alerts
        /// are produced for this roster.
        /// </summary>
        public override void AnalyseWeeks(DataDuty _d, Roster R)
        {
        }

        protected override bool NightPeriod(DateTime t, out DateTime from, out DateTime to)
        {
            // The night runs from 22:00 on the day before t to 06:00 on t's day; for example, t at
            // 03:00 on day 5 gives 22:00 on day 4 to 06:00 on day 5. The method always reports
            // that a night period exists.
            from = t.AddDays(-1d);
            from = new DateTime(from.Year, from.Month, from.Day, 22, 0, 0);
            to = t;
            to = new DateTime(to.Year, to.Month, to.Day, 6, 0, 0);
            return true;
        }

        public override void AnalyseDay(DataDuty _d, Roster R, cCompleteDay day)
        {
            double work = R.Activities.Sum(day.Start, day.WorkEnd, new string[] { Loc.cLoad.Act_Driving, Loc.cLoad.Act_Work, Loc.cLoad.Act_OtherWork }, Loc.cLoad.Act_Rest);
            IntervalList night = R.Night.Between(day.Start, day.WorkEnd);
            // A day counts as night work when at least 180 minutes of work fall within the night
            // intervals between the day start and WorkEnd.
            bool nightWork = R.Activities.Sum(night, new string[] { Loc.cLoad.Act_Driving, Loc.cLoad.Act_Work, Loc.cLoad.Act_OtherWork }, Loc.cLoad.Act_Rest) >= 180d;
            // Without night work the limit is 780 minutes, and with night work it is 600 minutes,
            // so at most one of the two alerts is raised for a day.
            if (!nightWork && work > 780d)
            {
                addEvent(_d, R, new PDobaPraceNad13HText(day.Start, day.WorkEnd, work));
            }
            if (nightWork && work > 600d)
            {
                addEvent(_d, R, new PNocniPraceNad10HText(day.Start, day.WorkEnd, work));
            }
        }

        public override void AnalysePeriods(DataDuty _d, Roster R)
        {
            base.AnalysePeriods(_d, R);
            // Each tuple from AverageWork.Exceeded gives a period's start, end and value, and
            // becomes one average-work alert. The threshold passed is 2880 minutes.
            foreach ((DateTime, DateTime, double) period in AverageWork.Exceeded(R, AverageWeeks, 2880d, new string[] { Loc.cLoad.Act_Driving, Loc.cLoad.Act_Work, Loc.cLoad.Act_OtherWork }))
            {
                addEvent(_d, R, new PPrumernaDobaPraceText(period.Item1, period.Item2, period.Item3));
            }
        }

        public static bbVersionText VersionInfo = new bbVersionText("09.08.2021 - 1.1.0 SR2",
            "n_589_MHD",
            "09.08.2021 - 1.1.0 SR2 - Vzorový plugin předpisu NV 589/2006 - Aktualizace 2021",
            bbLocalizationPriority.Secondary,
            "09.08.2021 - 1.1.0 SR2 - Adaptation");
    }

}
