/*
 * Result for switching cities, holding the actual, new and old city ids and a friend id. The base
 * game info is built from the old city id, and SlotsGameController always passes 0 as the actual
 * id. The fields stay publicly writable.
 */
using BB.App.Map;
using BB.Controllers;

namespace BB.App.Games
{
    public class GameReconnectResult : GameResultBase
    {
        public int ActualCityId;
        public int NewCityId;
        public int OldCityId;
        public string FriendId;

        public GameReconnectResult(int actualCityId, int newCityId, int oldCityId, MapType targetMap, string friendId, ControllerBase controller)
            : base(oldCityId, targetMap, controller)
        {
            ActualCityId = actualCityId;
            NewCityId = newCityId;
            OldCityId = oldCityId;
            FriendId = friendId;
        }

        public override string ToString()
        {
            return $"{GetType()}: From {OldCityId} To {NewCityId}. FriendId: {FriendId}. Actual City: {ActualCityId}";
        }
    }
}
