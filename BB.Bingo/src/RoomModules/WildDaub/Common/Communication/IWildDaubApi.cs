/*
 * Declares sending wild daub use instrumentation with a round id, seconds left and city id.
 */
namespace BB.Bingo.RoomModules.WildDaub.Common.Communication
{
    internal interface IWildDaubApi
    {
        void SendWildDaubUseInstrumentation(string roundId, int secondsLeft, int cityId);
    }
}
