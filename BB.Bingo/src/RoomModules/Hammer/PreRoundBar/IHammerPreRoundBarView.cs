/*
 * Disposable contract for the hammer pre-round bar: won-versus-total egg progress, a rewards
 * component, enable and disable.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.Hammer.PreRoundBar
{
    public interface IHammerPreRoundBarView : IContentView, IDisposable
    {
        IRewardsComponent RewardsComponent { get; }

        void SetProgress(int eggsWonCount, int eggsTotalCount);

        void Enable();
        
        void Disable();
    }
}
