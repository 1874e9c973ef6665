/*
 * Result asking for a reconnect. It holds three city ids (actual, new and old) and a friend id,
 * all four set once in the constructor.
 */
namespace BB.Bingo.City.Common.Results
{
    public class BingoGameReconnectResult : BingoGameResultBase
    {
        public readonly int ActualCityId;
        public readonly int NewCityId;
        public readonly int OldCityId;
        public readonly string FriendId;

        public BingoGameReconnectResult(int actualCityId, int newCityId, int oldCityId, string friendId)
        {
            ActualCityId = actualCityId;
            NewCityId = newCityId;
            OldCityId = oldCityId;
            FriendId = friendId;
        }
    }
}
