/*
 * Pairs an AppSee event name with string fields. The name-only constructor supplies a new empty
 * dictionary, while the other constructor keeps the dictionary reference it is given.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BB.Features.Analytics.AppSee
{
    [PublicAPI]
    public class AppSeeEvent
    {
        public readonly string Name;
        public readonly Dictionary<string, string> Fields;

        public AppSeeEvent(string name) : this(name, new Dictionary<string, string>())
        {
        }

        public AppSeeEvent(string name, Dictionary<string, string> fields)
        {
            Name = name;
            Fields = fields;
        }
    }
}
