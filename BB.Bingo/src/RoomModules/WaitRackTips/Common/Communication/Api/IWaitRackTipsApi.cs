/*
 * Declares an awaitable send of a tip name that returns a SendCustomEventResponse.
 */
using BB.Features.Analytics.GameInstrumentation.Communication;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WaitRackTips.Common.Communication.Api
{
    internal interface IWaitRackTipsApi
    {
        Task<SendCustomEventResponse> SendTipNameAsync(string name);
    }
}
