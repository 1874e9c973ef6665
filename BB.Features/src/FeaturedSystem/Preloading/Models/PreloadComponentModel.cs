/*
 * Wraps a component model with per-component preload state. Each instance gets its own error
 * aggregator, and the base model is always ready, leaving stricter readiness to subclasses.
 */
using System.Collections.Generic;
using System.Text;
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Preloading.Models
{
    public class PreloadComponentModel
    {
        public readonly ComponentModel Component;
        public readonly PreloadErrorsAggregator ErrorsAggregator;

        public PreloadComponentModel(ComponentModel component)
        {
            Component = component;
            ErrorsAggregator = new PreloadErrorsAggregator();
        }

        public ComponentType Type => Component.Type;

        public virtual bool IsReady => true;
    }

    public class PreloadErrorsAggregator
    {
        private readonly List<string> _errors = new List<string>();

        public void AddError(string message)
        {
            _errors.Add(message);
        }

        public string GetErrorsMessage()
        {
            var stringBuilder = new StringBuilder();
            // Each error becomes its own line in insertion order; with no errors the message is
            // empty.
            _errors.ForEach(e => { stringBuilder.AppendLine(e); });
            return stringBuilder.ToString();
        }
    }
}
