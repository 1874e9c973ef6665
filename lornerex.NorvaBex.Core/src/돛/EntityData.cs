/*
 * Holds everything evaluated for one entity, and the list of those holders for a run.
 * EntityDataList.Load rebuilds the list from context.bzx.GetEntities(context), letting each entity
 * produce its own EntityData. The alert getters and FindOwner then search every holder's Alerts.
 */
namespace 돛
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Every collection starts as an empty instance, so readers meet null only if a setter assigns
    /// it. FourthPeriods has no setter and always stays the same instance.
    /// </summary>
    internal class EntityData
    {
        public Norm Entity { get; set; } = null;

        public global::돖.EvaluationActivityList DayRecords { get; set; } = new global::돖.EvaluationActivityList();

        public global::돖.CountedBreaks Events { get; set; } = new global::돖.CountedBreaks();

        public global::돖.뎕 Places { get; set; } = new global::돖.뎕();

        public global::돎.SpanSet FirstPeriods { get; set; } = new global::돎.SpanSet();

        public global::돎.SpanSet SecondPeriods { get; set; } = new global::돎.SpanSet();

        public global::돎.SpanSet ThirdPeriods { get; set; } = new global::돎.SpanSet();

        public global::돎.SpanSet FourthPeriods { get; } = new global::돎.SpanSet();

        public EntitySummary Summary { get; set; } = new EntitySummary();

        public WeekList Weeks { get; set; } = new WeekList();

        public global::돖.RestPeriodList RestPeriods { get; set; } = new global::돖.RestPeriodList();

        public CompensationPeriodManager Extras { get; set; } = new CompensationPeriodManager();

        public GtaList Alerts { get; set; } = new GtaList();

        public EntityData(Norm entity)
        {
            Entity = entity;
        }

        /// <summary>The summary of the entity's data (nothing reads more of it than its presence).</summary>
        internal class EntitySummary
        {
        }
    }

    internal class EntityDataList : List<EntityData>
    {
        /// <summary>
        /// Clears first, so a second Load replaces the list rather than appending to it. Entities
        /// that are null, whose 뎙() is true, or whose 덷(context) returns null are skipped.
        /// </summary>
        public void Load(global::돎.DriverEvaluation context)
        {
            this.Clear();
            foreach (Norm entity in context.bzx.GetEntities(context))
            {
                if (entity != null && entity.뎙() == false)
                {
                    EntityData data = entity.덷(context);
                    if (data != null)
                    {
                        this.Add(data);
                    }
                }
            }
        }

        /// <summary>
        /// Alerts of kind Finding.ej.돖 whose 돤().덷(date) holds, gathered across all entities in list
        /// order.
        /// </summary>
        public Finding[] GetPrimaryAlerts(DateTime date)
        {
            List<Finding> alerts = new List<Finding>();
            foreach (EntityData data in this)
            {
                foreach (Finding alert in data.Alerts)
                {
                    // An alert is taken only when both its kind matches and 돤().덷(date) is true.
                    // The result follows entity order, then each entity's Alerts order.
                    if (alert.덷() == Finding.ej.돖 && alert.돤().덷(date) == true)
                    {
                        alerts.Add(alert);
                    }
                }
            }
            return alerts.ToArray();
        }

        /// <summary>
        /// As GetPrimaryAlerts, for kind Finding.ej.돇.
        /// </summary>
        public Finding[] GetSecondaryAlerts(DateTime date)
        {
            List<Finding> alerts = new List<Finding>();
            foreach (EntityData data in this)
            {
                foreach (Finding alert in data.Alerts)
                {
                    if (alert.덷() == Finding.ej.돇 && alert.돤().덷(date) == true)
                    {
                        alerts.Add(alert);
                    }
                }
            }
            return alerts.ToArray();
        }

        /// <summary>
        /// Matches by reference and returns the first holder whose Alerts contains this very
        /// object, or null.
        /// </summary>
        public EntityData FindOwner(Finding alert)
        {
            foreach (EntityData data in this)
            {
                foreach (Finding item in data.Alerts)
                {
                    if (item == alert) return data;
                }
            }
            return null;
        }
    }
}
