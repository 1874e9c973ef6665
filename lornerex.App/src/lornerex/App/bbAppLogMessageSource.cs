namespace lornerex.App;

using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The chain of log objects (root first) that wrote a message, captured when the message was made.
/// </summary>
public class bbAppLogMessageSource
{
    /// <summary>IDs of the log objects from the root down to the writer.</summary>
    public ulong[] Instances { get; }

    private readonly string text;

    public bbAppLogMessageSource(bbAppLogBase_ths log)
    {
        var tree = new List<bbAppLogBase_ths>();
        log?.GetLogTree(tree);
        Instances = tree.Select(t => t.ID).ToArray();
        text = string.Join(" / ", tree.Select(t => t.Class + (t.Name != null ? " [ " + t.Name + " ]" : "")));
    }

    public bool IsSameSource(bbAppLogMessageSource other)
    {
        if (other == null) return false;
        return Instances.SequenceEqual(other.Instances);
    }

    public override string ToString() => text;
}
