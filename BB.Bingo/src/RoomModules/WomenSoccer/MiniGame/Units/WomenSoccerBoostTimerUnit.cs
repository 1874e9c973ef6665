/*
 * Links the boost timer display to the Soccer boost holder. The constructor gets the holder from
 * the factory and hands it the timer component as its view, ApplyBoostState forwards the flag to
 * the component, and Dispose releases the holder.
 */
using System;
using BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views;
using BB.Bingo.Room.Common.Boosts;
using BB.Features.Boosts.Models;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units
{
    internal class WomenSoccerBoostTimerUnit : IWomenSoccerBoostTimerUnit, IDisposable
    {
        private readonly IWomenSoccerBoostTimerComponent _timerComponent;
        private readonly IBingoRoomBoostHolder _boostHolder;

        public WomenSoccerBoostTimerUnit(
            IWomenSoccerBoostTimerComponent timerComponent,
            Func<BoostType, IBingoRoomBoostHolder> boostHolderFactory)
        {
            _timerComponent = timerComponent;

            _boostHolder = boostHolderFactory(BoostType.Soccer);
            _boostHolder.SetBoostTimerView(timerComponent);
        }

        public void ApplyBoostState(bool isBoostActive)
        {
            _timerComponent.SetBoostState(isBoostActive);
        }

        public void Dispose()
        {
            _boostHolder.Dispose();
        }
    }
}
