/*
 * Tooltip that adds a Hidden event to ITooltip.
 */
using System;
using BB.Assets;
using BB.UI.Controls;

namespace BB.App.Panels.Side.Views
{
    /// <summary>
    /// Slots_new_location tooltip.
    /// </summary>
    public interface ISlotsNewLocationTooltip : ITooltip
    {
        event Action Hidden;
    }
}
