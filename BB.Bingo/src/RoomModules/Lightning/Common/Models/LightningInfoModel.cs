/*
 * Immutable holder of a Lightning room's skin name, its jackpot widget tooltip settings and its
 * pre-round widget type, all set once through the constructor into read-only fields.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    internal class LightningInfoModel
    {
        public readonly string SkinName;
        public readonly LightningJackpotWidgetTooltipModel JackpotWidgetTooltip;
        public readonly PreRoundWidgetType PreRoundWidgetType;

        public LightningInfoModel(string skinName, LightningJackpotWidgetTooltipModel jackpotWidgetTooltip,
            PreRoundWidgetType preRoundWidgetType)
        {
            SkinName = skinName;
            JackpotWidgetTooltip = jackpotWidgetTooltip;
            PreRoundWidgetType = preRoundWidgetType;
        }
    }
}
