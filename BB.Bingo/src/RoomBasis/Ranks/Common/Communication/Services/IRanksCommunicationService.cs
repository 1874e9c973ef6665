/*
 * Sends the rank list collapsed state without returning a task.
 */
namespace BB.Bingo.RoomBasis.Ranks.Common.Communication.Services
{
    internal interface IRanksCommunicationService
    {
        void SendRankState(bool isRankListCollapsed);
    }
}
