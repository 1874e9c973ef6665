using System;
using System.Collections.Generic;

namespace lornerex.NorvaBex.analyzer
{
    /// <summary>
    /// An activity a norm evaluated, under the name the evaluator's readable form
    /// (bbWelmerio_Core_Engine_API) uses: a change point 돎.ChangePoint of the norm's activity list (its start
    /// and the engine's activity code, read back as the readable type).
    /// </summary>
    internal class bbDriverActivity
    {
        private readonly DateTime origin;
        private readonly string code;

        public bbDriverActivity(DateTime origin, string code)
        {
            this.origin = origin;
            this.code = code;
        }

        public DateTime GetOrigin() => origin;

        public string GetTypeString() => lornerex.NorvaBex.Mishmash.bbDriverActivityTypes.ToType(code);
    }

    /// <summary>A weekly rest of an evaluation: its interval and whether it counts as the week's rest.</summary>
    internal class bbDriverWeeklyRest
    {
        public DateTime IntervalBegin;
        public DateTime IntervalEnd;
        public bool Done;
    }

    /// <summary>A weekly rest with the weeks it covers (the rules of the 2020 amendment).</summary>
    internal class bbDriverWeeklyRestEx4 : bbDriverWeeklyRest
    {
        private readonly List<Data> data = new();

        public bool IrregularTransportEnd;

        public bool GetIrregularTransportEnd() => IrregularTransportEnd;

        public List<Data> GetDataAll() => data;

        /// <summary>One week the rest covers: its start, the rest it needs and the rest given to it (minutes).</summary>
        internal class Data
        {
            public DateTime WeekCoverageBegin;
            public double WeekRestDetectable;
            public double AllocationInterval;

            public Time GetWeekCoverageBegin() => new Time(WeekCoverageBegin);

            public double GetWeekRestDetectable() => WeekRestDetectable;

            public double GetAllocationInterval() => AllocationInterval;
        }
    }

    /// <summary>A time of the analyzer, encoded for the API as minutes since 2000.</summary>
    internal readonly struct Time
    {
        private readonly DateTime value;

        public Time(DateTime value) => this.value = value;

        public lornerex.NorvaBex.API.Interface.SmallTime Encode() => new lornerex.NorvaBex.API.Interface.SmallTime(value);
    }

    internal class bbDriverWeeklyRests
    {
        private readonly List<bbDriverWeeklyRest> templates = new();

        public List<bbDriverWeeklyRest> GetTemplates() => templates;
    }
}
