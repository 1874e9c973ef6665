/*
 * Void-returning service contract that reports which history racks are shown.
 */
namespace BB.Bingo.RoomModules.HistoryRack.Common.Communication.Services
{
    interface IHistoryRackCommunicationService
    {
        void SendHistoryRackState(bool isBallsRackShowed, bool isCollectionRackShowed);
    }
}
