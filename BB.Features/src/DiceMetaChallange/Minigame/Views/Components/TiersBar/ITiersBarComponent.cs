/*
 * Internal tier bar that takes the minigame model through SetData and advances a lap
 * asynchronously, given a flag saying whether the tier changed and a stop token. It exposes
 * separate event and round reward components and raises MapClicked from a map button that its
 * owner enables or disables.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views.Components.TiersBar
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.DiceMetaChallange.Infrastructure.Models;
    using BB.Features.Views.Components;

    internal interface ITiersBarComponent
    {
        event Action MapClicked;

        IRewardsComponent EventRewardsComponent { get; }

        IRewardsComponent RoundRewardsComponent { get; }

        void HideConfetti();
        
        void SetData(DiceMetaMinigameModel model);
        
        Task IncreaseLapAsync(TiersProgressModel tiersProgress, bool tierChanged, CancellationToken stopToken);
        
        void EnableMapButton();

        void DisableMapButton();

    }
}
