/*
 * Converted panel config: the status panel items and the tooltip duration in milliseconds, both
 * fixed at construction, with the list kept as passed in.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Merge.Common.Models
{
    internal class MergePanelConfigModel
    {
        public readonly IReadOnlyList<MergePanelItemModel> PanelItems;
        public readonly int TooltipDurationMs;

        public MergePanelConfigModel(IReadOnlyList<MergePanelItemModel> panelItems, int tooltipDurationMs)
        {
            PanelItems = panelItems;
            TooltipDurationMs = tooltipDurationMs;
        }
    }
}
