/*
 * Immutable model of a time-counter component built from the start, stop, rate, descriptive flag
 * and counter type it receives, tagged with the TimeCounter component type through the base
 * constructor.
 */
using System;

using BB.Features.FeaturedSystem.Components.Model;


namespace BB.Features.FeaturedSystem.Modules.TimeCounter.Components
{
    public class TimeCounterComponent : ComponentModel
    {
        public readonly DateTime Start;
        public readonly DateTime Stop;
        public readonly TimeSpan Rate;
        public readonly bool Descriptive;
        public readonly TimeCounterType TimeType;

        public TimeCounterComponent(DateTime start, DateTime stop, TimeSpan rate, bool descriptive, TimeCounterType type)
                : base(ComponentType.TimeCounter)
        {
            Start = start;
            Stop = stop;
            Rate = rate;
            Descriptive = descriptive;
            TimeType = type;
        }
    }
}
