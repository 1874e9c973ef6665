/*
 * Immutable module info: the skin name, from which the path resolver builds every bundle path, and
 * the widget tooltip settings.
 */
namespace BB.Bingo.RoomModules.Pirate.Common.Models
{
    internal class PirateInfoModel
    {
        public readonly string SkinName;
        public readonly PirateBcsWidgetTooltipModel BcsWidgetTooltip;

        public PirateInfoModel(string skinName, PirateBcsWidgetTooltipModel bcsWidgetTooltip)
        {
            SkinName = skinName;

            BcsWidgetTooltip = bcsWidgetTooltip;
        }
    }
}
