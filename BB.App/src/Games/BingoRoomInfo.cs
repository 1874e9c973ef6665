/*
 * Holds the latest room data from BingoRoomInfoChanged; SetRoomInfo overwrites the refund flag and
 * game id each time it is called.
 */
using BB.Bingo.City.Common.Events;
using BB.Utils;

namespace BB.App.Games
{
    public class BingoRoomInfo
    {
        public bool IsExtendedRefundFlow { get; private set; }
        public int SfsId { get; private set; }
        public string GameId { get; private set; }

        public void SetRoomInfo(BingoRoomInfoChanged bingoRoomInfo)
        {
            IsExtendedRefundFlow = bingoRoomInfo.IsExtendedRefundFlow;
            GameId = bingoRoomInfo.GameId;
        }

        public override string ToString()
        {
            return new ClassDescriptionBuilder().AutoDescribe(this).Build();
        }
    }
}
