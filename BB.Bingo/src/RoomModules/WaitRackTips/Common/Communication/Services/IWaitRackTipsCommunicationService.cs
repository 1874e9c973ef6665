/*
 * Declares a void tip name send, which gives callers no task or response to await.
 */
namespace BB.Bingo.RoomModules.WaitRackTips.Common.Communication.Services
{
    internal interface IWaitRackTipsCommunicationService
    {
        void SendTipName(string name);
    }
}
