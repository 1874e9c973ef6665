using System;
using System.Diagnostics;

namespace JetBrains.Annotations
{
    // The range annotation BB.Bingo's Lightning jackpot widget view puts on a parameter; like the
    // others beside it, Conditional and without trace in compiled metadata.
    [AttributeUsage(
        AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property |
        AttributeTargets.Method | AttributeTargets.Delegate,
        AllowMultiple = true)]
    [Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class ValueRangeAttribute : Attribute
    {
        public ValueRangeAttribute(long from, long to)
        {
            From = from;
            To = to;
        }

        public object From { get; }

        public object To { get; }
    }
}
