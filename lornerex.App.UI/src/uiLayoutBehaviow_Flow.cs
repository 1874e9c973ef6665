using System;

namespace lornerex.App.UI;

/// <summary>
/// Flow line-break options stored as bit flags; both can be set on the same item.
/// </summary>
public class uiLayoutBehaviow_Flow
{
    [Flags]
    enum uiLayoutFlowItemFlags
    {
        /// <summary>
        /// Zero means no flags set, so HasFlag on it is always true and it is never tested.
        /// </summary>
        Current = 0,
        LineStart = 1 << 1,
        LineEnd = 1 << 2
    }

    uiLayoutFlowItemFlags flowFlags = uiLayoutFlowItemFlags.Current;

    /// <summary>
    /// On a flow container: an item that does not fit the line starts a new one; when false,
    /// lines break only at LineStart/LineEnd.
    /// </summary>
    public bool Wrap { get; set; } = true;

    public bool LineStart
    {
        get
        {
            return flowFlags.HasFlag(uiLayoutFlowItemFlags.LineStart);
        }
        set
        {
            if (value)
            {
                flowFlags |= uiLayoutFlowItemFlags.LineStart;
            }
            else
            {
                flowFlags &= ~uiLayoutFlowItemFlags.LineStart;
            }
        }
    }

    public bool LineEnd
    {
        get
        {
            return flowFlags.HasFlag(uiLayoutFlowItemFlags.LineEnd);
        }
        set
        {
            if (value)
            {
                flowFlags |= uiLayoutFlowItemFlags.LineEnd;
            }
            else
            {
                flowFlags &= ~uiLayoutFlowItemFlags.LineEnd;
            }
        }
    }
}
