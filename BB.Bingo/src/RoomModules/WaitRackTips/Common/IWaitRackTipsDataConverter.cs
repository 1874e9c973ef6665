/*
 * Declares conversion of a WaitRackTipsDto into a WaitRackTipsInfoModel.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.WaitRackTips.Common.Models;

namespace BB.Bingo.RoomModules.WaitRackTips.Common
{
    internal interface IWaitRackTipsDataConverter
    {
        WaitRackTipsInfoModel ToInfoModel(WaitRackTipsDto dto);
    }
}
