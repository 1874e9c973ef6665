using System;
using System.Collections.Generic;
using System.Linq;

namespace lornerex.NorvaBex.Mishmash
{
    /// <summary>
    /// One driver's evaluation under the names the evaluator's readable form (bbWelmerio_Core_Engine_API)
    /// uses: the evaluation context 돎.DriverEvaluation with its norm assignments (DriverRegulations = AssignmentRegistry),
    /// fed the activities as change points; Finish runs every assigned norm, each giving a
    /// bbDriverRegulationEvaluation.
    /// </summary>
    internal class bbDriverEvaluation
    {
        private global::돎.DriverEvaluation context;
        private readonly List<(string Type, DateTime Time, bool CoDriver)> changes = new();
        private readonly bbDriverActivityList undocumented = new();
        private readonly bbDriverActivityList crewPeriods = new();
        private readonly List<bbTachographNationAndRegionItem> nationsAndRegions = new();
        private readonly List<bbDriverRegulationEvaluation> evaluations = new();

        public bbDriverRegulations DriverRegulations { get; private set; }

        /// <summary>Loads the norm registry (once per process) and opens a new context.</summary>
        public void Initialize()
        {
            global::돎.DriverEvaluation.덷();
            context = new global::돎.DriverEvaluation();
            DriverRegulations = new bbDriverRegulations(context.bzx);
        }

        /// <summary>A period of the kind (ferry or train crossing, out of scope) reported for the driver.</summary>
        public void AddEntry(DateTime begin, DateTime end, bbDriverRegulationCode code, string scope, string text)
        {
            var kind = code == bbDriverRegulationCode.Ferry ? global::돛.ReportedPeriod.eh.뎡 : global::돛.ReportedPeriod.eh.돛;
            context.덷(begin, end, kind, text, scope);
        }

        public bbDriverActivityList GetUndocumentedTimes() => undocumented;

        public List<bbTachographNationAndRegionItem> GetNationsAndRegions() => nationsAndRegions;

        /// <summary>An activity from its start; it lasts until the next one starts.</summary>
        public void AddActivity(string type, DateTime begin, DateTime end, bool coDriver) => changes.Add((type, begin, coDriver));

        /// <summary>No progress is reported while the evaluation runs.</summary>
        public void TurnOff(bool value)
        {
        }

        /// <summary>
        /// Adds the activities, the undocumented periods (context.돇()) and the places (context.뎜())
        /// to the context, prepares it and evaluates each norm assigned to the driver in the
        /// recorded span through the context's own record list (context.뎛()), each result with its norm (EvaluationData.덷()).
        /// </summary>
        public void Finish()
        {
            var sorted = changes.OrderBy(c => c.Time).ToList();
            for (int i = 0; i + 1 < sorted.Count; i++)
            {
                if (sorted[i + 1].Time <= sorted[i].Time) continue;
                context.덷(bbDriverActivityTypes.ToCode(sorted[i].Type), sorted[i].Time, sorted[i + 1].Time, false);
                if (sorted[i].CoDriver) crewPeriods.AddInterval(new bbDriverActivity(sorted[i].Time, sorted[i + 1].Time));
            }
            foreach (bbDriverActivity gap in undocumented.GetIntervals()) context.돇().덷(new global::돎.Span(gap.IntervalBegin, gap.IntervalEnd));
            foreach (bbTachographNationAndRegionItem place in nationsAndRegions) context.뎜().Add(new global::돛.PlaceEntry { cna = place.Time, cnc = place.Nation });
            context.덷(false);
            context.뎛();
            evaluations.Clear();
            foreach (global::돛.EvaluationData result in context.덳()) evaluations.Add(new bbDriverRegulationEvaluation(result.덷(), result));
        }

        public List<bbDriverRegulationEvaluation> GetRegulationEvaluations() => evaluations;

        /// <summary>The periods driven or worked as co-driver.</summary>
        public bbDriverActivityList GetCrewPeriods() => crewPeriods;
    }

    /// <summary>
    /// The driver's regulations of an evaluation: the context's AssignmentRegistry. "Transport" (the
    /// professional driving regulation) is a primary assignment, any other scope a secondary one.
    /// </summary>
    internal class bbDriverRegulations
    {
        private readonly global::돛.AssignmentRegistry registry;

        internal bbDriverRegulations(global::돛.AssignmentRegistry registry)
        {
            this.registry = registry;
        }

        /// <summary>The default norm from 2000-01-01, before the driver's own.</summary>
        public void DefaultInsertion() => registry.RebuildDefault();

        public void AddEntry(long id, DateTime time, string scope, string regulationName, string timeZoneId)
            => registry.AddEntry(id, time, scope == "Transport" ? d.hb.뎚뎱() : d.hb.뎚뎠(), regulationName, timeZoneId);

        /// <summary>Merges the entries into the assignment timelines.</summary>
        public void AddFinalEntry() => registry.Rebuild(null);
    }

    /// <summary>The readable activity types and the engine's activity codes (those of ActivityChangeInfo.ActivitySymbol).</summary>
    internal static class bbDriverActivityTypes
    {
        public static string ToCode(string type) => type switch
        {
            "Driving" => d.hb.돫(),
            "Work" => d.hb.돗(),
            "Availability" => d.hb.돋(),
            _ => d.hb.돐(),
        };

        public static string ToType(string code)
        {
            if (code == d.hb.돫()) return "Driving";
            if (code == d.hb.돗()) return "Work";
            if (code == d.hb.돋()) return "Availability";
            if (code == d.hb.돐()) return "Break";
            return "Unknown";
        }
    }

    /// <summary>The kinds of reported periods an evaluation takes.</summary>
    internal enum bbDriverRegulationCode
    {
        Ferry,
        OutOfScope
    }

    /// <summary>An interval of an evaluation.</summary>
    internal class bbDriverActivity
    {
        public DateTime IntervalBegin;
        public DateTime IntervalEnd;

        public bbDriverActivity(DateTime begin, DateTime end)
        {
            IntervalBegin = begin;
            IntervalEnd = end;
        }
    }

    internal class bbDriverActivityList
    {
        private readonly List<bbDriverActivity> intervals = new();

        public void AddInterval(bbDriverActivity interval) => intervals.Add(interval);

        public List<bbDriverActivity> GetIntervals() => intervals;
    }

    /// <summary>A place the driver was at from a time on, with the source that recorded it.</summary>
    internal class bbTachographNationAndRegionItem
    {
        public readonly DateTime Time;
        public readonly string Scope;
        public readonly string Nation;
        public readonly string Region;

        public bbTachographNationAndRegionItem(DateTime time, string scope, string nation, string region)
        {
            Time = time;
            Scope = scope;
            Nation = nation;
            Region = region;
        }
    }

    internal static class bbTimeTools
    {
        /// <summary>Times within this of each other count as the same (the API keeps whole minutes).</summary>
        public static readonly TimeSpan Tolerance = TimeSpan.FromMinutes(1);

        /// <summary>An unset time is DateTime.MinValue.</summary>
        public static DateTime GetDateTime(DateTime? time) => time ?? DateTime.MinValue;
    }

    /// <summary>The result of one norm for the driver: the norm 돛.Norm and its result 돛.EvaluationData.</summary>
    internal class bbDriverRegulationEvaluation
    {
        private readonly global::돛.Norm norm;
        private readonly global::돛.EvaluationData result;

        internal bbDriverRegulationEvaluation(global::돛.Norm norm, global::돛.EvaluationData result)
        {
            this.norm = norm;
            this.result = result;
        }

        public bbDriverRegulationIdentity GetIdentity() => new bbDriverRegulationIdentity(norm);

        /// <summary>The activities the norm evaluated.</summary>
        public List<lornerex.NorvaBex.analyzer.bbDriverActivity> GetActivity()
            => result.돎().Select(part => new lornerex.NorvaBex.analyzer.bbDriverActivity(part.덷(), part.돎())).ToList();

        /// <summary>The norm's findings.</summary>
        public List<lornerex.NorvaBex.Messages.bbCoreMessage> GetMessages()
            => result.뎚().Select(finding => (lornerex.NorvaBex.Messages.bbCoreMessage)new lornerex.NorvaBex.Messages.bbCoreMessageFinding(finding)).ToList();

        /// <summary>The result's rests (EvaluationData.돏()); a rest counts as the week's rest when a week (EvaluationData.뎛()) is assigned it.</summary>
        public lornerex.NorvaBex.analyzer.bbDriverWeeklyRests GetWeeklyRests()
        {
            var rests = new lornerex.NorvaBex.analyzer.bbDriverWeeklyRests();
            foreach (global::돖.EvaluationRest rest in result.돏().덷().OfType<global::돖.EvaluationRest>())
                rests.GetTemplates().Add(new lornerex.NorvaBex.analyzer.bbDriverWeeklyRest { IntervalBegin = rest.chn, IntervalEnd = rest.cho, Done = result.뎛().덷(rest) != null });
            return rests;
        }

        /// <summary>The result's compensations owed (EvaluationData.돀().clj) and where they were placed.</summary>
        public bbDriverWeeklyRestCompensations GetWeeklyRestCompensations() => new()
        {
            Items = result.돀().clj.Select(owed => new bbDriverWeeklyRestCompensation { TimeBegin = owed.clc, TimeEnd = owed.clf, Time = owed.cle, Intervals = owed.cli.Select(part => new bbDriverActivity(part.chn, part.cho)).ToList() }).ToList()
        };

        // Empty: EvaluationData keeps no AETR days with their criterion end.
        public List<bbDriverAetrDay> GetAETRDays() => new();

        // Empty: EvaluationData keeps no safety rests.
        public bbDriverActivityList GetSafetyRests() => new();

        /// <summary>The norm's night windows (EvaluationData.돇()).</summary>
        public bbDriverActivityList GetNightPeriods()
        {
            var nights = new bbDriverActivityList();
            foreach (global::돎.Span night in result.돇().덷()) nights.AddInterval(new bbDriverActivity(night.chn, night.cho));
            return nights;
        }
    }

    internal class bbDriverRegulationIdentity
    {
        private readonly global::돛.Norm norm;

        internal bbDriverRegulationIdentity(global::돛.Norm norm)
        {
            this.norm = norm;
        }

        public string GetRegulationCode() => norm.돇();

        public string GetRegulationName() => norm.뎜();

        public bbRegulationGroup GetGroup() => new bbRegulationGroup(norm.뎡());
    }

    internal class bbDriverWeeklyRestCompensations
    {
        public List<bbDriverWeeklyRestCompensation> Items = new();
    }

    /// <summary>A reduced weekly rest to compensate (Time minutes by TimeEnd) and where it was placed.</summary>
    internal class bbDriverWeeklyRestCompensation
    {
        public DateTime TimeBegin;
        public DateTime TimeEnd;
        public double Time;
        public List<bbDriverActivity> Intervals = new();

        public bool IsCompensated() => Intervals.Sum(i => (i.IntervalEnd - i.IntervalBegin).TotalMinutes) >= Time;
    }

    /// <summary>An AETR day: its begin, end and the end its criterion allows.</summary>
    internal class bbDriverAetrDay
    {
        private readonly DateTime begin;
        private readonly DateTime end;
        private readonly DateTime endCriterion;

        public bbDriverAetrDay(DateTime begin, DateTime end, DateTime endCriterion)
        {
            this.begin = begin;
            this.end = end;
            this.endCriterion = endCriterion;
        }

        public DateTime GetIntervalBegin() => begin;

        public DateTime GetIntervalEnd() => end;

        public DateTime GetIntervalEndCriterion() => endCriterion;
    }
}
