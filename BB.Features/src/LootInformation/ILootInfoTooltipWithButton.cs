/*
 * Tooltip content view that raises events on a button click and when hidden; it has no text
 * setter.
 */
using BB.Assets;
using BB.UI.Controls;
using System;

namespace BB.Features.LootInformation
{
    public interface ILootInfoTooltipWithButton : ITooltip, IContentView
    {
        event Action ButtonClicked;
        event Action TooltipHidden;
    }
}
