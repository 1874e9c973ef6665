/*
 * Extends the module and skin info providers with a WaitRackTipsInfoModel.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.WaitRackTips.Common.Models;

namespace BB.Bingo.RoomModules.WaitRackTips.Common
{
    internal interface IWaitRackTipsInfoProvider :
        IModuleInfoProvider,
        ISkinInfoProvider
    {
        WaitRackTipsInfoModel InfoModel { get; }
    }
}
