/*
 * Creates Hammer views and components. Badges, reward views, summary views, the progress increase
 * animation, the round bar and the ladder and progress bar components are created asynchronously
 * with a cancellation token. Most come inside an OperationResult; the buy-card indicator comes
 * inside IOperationResult. The dragon component is the only one built synchronously and returned
 * bare.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Hammer.MiniGame.Views;
using BB.Bingo.RoomModules.Hammer.PreRoundBar;
using Core;
using BB.Bingo.RoomModules.Hammer.RoundBar;
using BB.Bingo.RoomModules.Hammer.RoundSummary.Views;
using Monosyne.Scene.V3;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;

namespace BB.Bingo.RoomModules.Hammer.Common
{
    public interface IHammerViewsFactory
    {
        Task<OperationResult<IHammerPreRoundBarView>> CreateEggBadgeAsync(CancellationToken cancellationToken);
        Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardFlamesIndicatorBadgeAsync(CancellationToken token);
        /// <summary>
        /// The isPromo flag is passed to both small reward factories; the non-summary one also
        /// takes its reward text.
        /// </summary>
        Task<OperationResult<IHammerSummarySmallRewardView>> CreateSummarySmallRewardViewAsync(bool isPromo, CancellationToken cancellationToken);
        Task<OperationResult<IProgressBarIncreaseAnimView>> CreateProgressBarIncreasingAnimationViewAsync(CancellationToken token);
        Task<OperationResult<IHammerSmallRewardView>> CreateSmallRewardViewAsync(bool isPromo, string rewardText, CancellationToken token);
        Task<OperationResult<IHammerSummarySpecialBoxView>> CreateSpecialBoxSummaryViewAsync(CancellationToken cancellationToken);
        Task<OperationResult<IHammerEggRewardSummaryView>> CreateHammerEggRewardSummaryViewAsync(CancellationToken cancellationToken);
        /// <summary>
        /// The ladder and dragon components take the root container node they are built under.
        /// </summary>
        Task<OperationResult<IHammerLadderComponent>> CreateLadderComponentAsync(ContainerNode rootNode, CancellationToken cancellationToken);
        IHammerDragonComponent CreateDragonComponent(ContainerNode rootNode);
        /// <summary>
        /// The withRewardsComponent flag says whether the bar includes a rewards component.
        /// </summary>
        Task<OperationResult<IHammerProgressBarComponent>> CreateProgressBarComponentAsync(ContainerNode containerNode, bool withRewardsComponent, CancellationToken token);
        /// <summary>
        /// Generic over the concrete round bar type, constrained to IHammerRoundBarView. It takes
        /// the progress maximum, the current progress value and a limit on indicators.
        /// </summary>
        Task<OperationResult<TView>> CreateRoundBarViewAsync<TView>(int progressMax, int progressValue, int indicatorsLimit, CancellationToken token) where TView : IHammerRoundBarView;
    }
}
