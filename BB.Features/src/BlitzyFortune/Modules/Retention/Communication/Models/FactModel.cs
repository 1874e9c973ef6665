/*
 * Immutable carrier for a fact's display text and the server's instrumentation key-value data,
 * both stored exactly as passed in, without null checks.
 */
using System.Collections.Generic;

namespace BB.Features.BlitzyFortune.Modules.Retention.Communication.Models
{
    internal class FactModel
    {
        public readonly string Text;
        public readonly IReadOnlyDictionary<string, object> ServerInstrumentationData;

        public FactModel(string text, IReadOnlyDictionary<string, object> instrumentationModel)
        {
            Text = text;
            ServerInstrumentationData = instrumentationModel;
        }
    }
}
