/*
 * Declares the credits and coins tab animator, initialized with its ICreditsCoinsTabView. It
 * offers plain and VIP freebie collect animations with identical parameters: skin name, freebie
 * tile, reward, the caller's view context and a cancellation token.
 */
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Store.Extensions.Freebies.Tile.Views;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.Tabs.CreditsCoins.Views.Animations
{
    internal interface ICreditsCoinsTabAnimator
    {
        void Initialize(ICreditsCoinsTabView creditsCoinsTabView);
        Task PlayFreebieCollectAnimationAsync(string freebieSkin, IFreebieTileView freebieTileView, RewardModel rewardModel,
            IViewContext viewContext, CancellationToken token);
        Task PlayFreebieCollectVipAnimationAsync(string freebieSkin, IFreebieTileView freebieTileView, RewardModel rewardModel,
            IViewContext viewContext, CancellationToken token);
    }
}
