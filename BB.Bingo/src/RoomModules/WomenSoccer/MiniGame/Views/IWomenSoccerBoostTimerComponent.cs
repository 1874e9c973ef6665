/*
 * Boost timer view that also takes a boost on or off state.
 */
using BB.Bingo.Room.Common.Boosts;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal interface IWomenSoccerBoostTimerComponent : IBoostTimerView
    {
        void SetBoostState(bool isBoostActive);
    }
}
