/*
 * Multiplier view. It is set up with start and final reel lists and a jackpot flag, then shows its
 * rewards asynchronously, told whether any non-credit rewards exist.
 */
namespace BB.Features.Pvp.Duel.Modules.Matching.Views
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Features.Views.Components;

    internal interface IPvpMultiplierView : IContentView
    {
        IRewardsComponent RewardsComponent { get; }

        void Setup(IReadOnlyList<int> startReels, IReadOnlyList<int> finalReels, bool isJackpot);

        Task ShowRewardsAsync(bool hasNonCreditsRewards, CancellationToken token);
    }
}
