/*
 * Carries the skin name and the pre-round widget type for Catch and Fire, both fixed at
 * construction.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.CatchAndFire.Common.Models
{
    internal class CatchAndFireInfoModel
    {
        public readonly string SkinName;
        public readonly PreRoundWidgetType PreRoundWidgetType;

        public CatchAndFireInfoModel(string skinName, PreRoundWidgetType preRoundWidgetType)
        {
            SkinName = skinName;
            PreRoundWidgetType = preRoundWidgetType;
        }
    }
}
