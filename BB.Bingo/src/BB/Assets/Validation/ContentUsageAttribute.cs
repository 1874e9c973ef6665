using System;

namespace BB.Assets.Validation
{
    /// <summary>
    /// Marks a view member that content (scenes and their scripts) uses, so content validation
    /// checks it: IsEnabled for a member the content calls, IsScriptable for a value a scene script
    /// sets, Order for the member's place in that validation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = true)]
    public sealed class ContentUsageAttribute : Attribute
    {
        public bool IsEnabled { get; set; }

        public bool IsScriptable { get; set; }

        public int Order { get; set; }
    }
}
