/*
 * Carries the skin name and the pre-round widget type to use; both are stored as given and cannot
 * change afterwards.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerInfoModel
    {
        public readonly string SkinName;

        public readonly PreRoundWidgetType PreRoundWidgetType;

        public WomenSoccerInfoModel(string skinName, PreRoundWidgetType preRoundWidgetType)
        {
            SkinName = skinName;
            PreRoundWidgetType = preRoundWidgetType;
        }
    }
}
