/*
 * Pairs a skin name with a pre-round widget type. The enum comes from the authentication DTO
 * namespace, and both values are readonly.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    internal class ThanksgivingInfoModel
    {
        public readonly string SkinName;
        public readonly PreRoundWidgetType PreRoundWidgetType;

        public ThanksgivingInfoModel(string skinName, PreRoundWidgetType preRoundWidgetType)
        {
            SkinName = skinName;
            PreRoundWidgetType = preRoundWidgetType;
        }
    }
}
