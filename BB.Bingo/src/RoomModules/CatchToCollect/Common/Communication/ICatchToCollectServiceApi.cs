/*
 * Declares a call that sends a daub for a card id and a square number.
 */
namespace BB.Bingo.RoomModules.CatchToCollect.Common.Communication
{
    internal interface ICatchToCollectServiceApi
    {
        void SendCatchToCollectDaub(int cardId, int squareNumber);
    }
}
