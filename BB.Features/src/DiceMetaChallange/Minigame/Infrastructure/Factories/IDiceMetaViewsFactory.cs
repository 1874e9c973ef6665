/*
 * Creates the views of the dice meta minigame asynchronously. Every method takes a
 * CancellationToken and returns its view wrapped in OperationResult. Views with their own
 * behaviour come typed as interfaces, while plain icons, backgrounds and the sounds scene come as
 * RemoteResourceContentView.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DiceMetaChallange.Minigame.Common;
using BB.Features.DiceMetaChallange.Minigame.Tutorial;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.Resources.Remote;
using Core;
using JetBrains.Annotations;
using Monosyne.IoC;

namespace BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories
{
    internal interface IDiceMetaViewsFactory
    {
        /// <summary>
        /// The dice points reward comes back as a generic IContentView, while the dice points icon
        /// below is a RemoteResourceContentView.
        /// </summary>
        Task<OperationResult<IContentView>> CreateDicePointsRewardViewAsync(
            CancellationToken cancellationToken
        );

        Task<OperationResult<RemoteResourceContentView>> CreateDicePointsIconViewAsync(
            CancellationToken cancellationToken
        );

        Task<OperationResult<RemoteResourceContentView>> CreateRewardBackgroundViewAsync(
            CancellationToken cancellationToken
        );

        Task<OperationResult<RemoteResourceContentView>> CreateExtraDiceIconViewAsync(
            CancellationToken cancellationToken
        );

        Task<OperationResult<IPinView>> CreatePinViewAsync(CancellationToken cancellationToken);

        Task<OperationResult<RemoteResourceContentView>> CreateBigWinTileViewAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Builds count dice in one call and returns them as an array, so one result covers the
        /// whole batch; the extra die has its own creator.
        /// </summary>
        Task<OperationResult<IThrowingDiceView[]>> CreateThrowingDiceViewsAsync(
            int count,
            CancellationToken cancellationToken
        );

        Task<OperationResult<IThrowingExtraDiceView>> CreateThrowingExtraDiceViewAsync(
            CancellationToken cancellationToken
        );

        /// <summary>
        /// Each direction has separate icon and text views. Their return types match the generators
        /// that IMoveTileBase.AddMoveIconAsync accepts.
        /// </summary>
        Task<OperationResult<IRewardArrowIconView>> CreateForwardArrowIconAsync(CancellationToken cancellationToken);

        Task<OperationResult<IRewardArrowText>> CreateForwardArrowTextAsync(CancellationToken cancellationToken);

        Task<OperationResult<IRewardArrowIconView>> CreateBackwardArrowIconAsync(CancellationToken cancellationToken);

        Task<OperationResult<IRewardArrowText>> CreateBackwardArrowTextAsync(CancellationToken cancellationToken);


        /// <summary>
        /// Within this factory, the medium reward has both a static icon and an animated
        /// IAnimReward, while the small and big rewards have only the animated form.
        /// </summary>
        Task<OperationResult<RemoteResourceContentView>> CreateRewardMediumIconAsync(CancellationToken cancellationToken);
        
        Task<OperationResult<IAnimReward>> CreateRewardMediumAsync(CancellationToken cancellationToken);
        
        Task<OperationResult<IAnimReward>> CreateRewardSmallAsync(CancellationToken cancellationToken);
        
        Task<OperationResult<IAnimReward>> CreateRewardBigAsync(CancellationToken cancellationToken);

        Task<OperationResult<ITileAnimView>> CreateTileAnimAsync(CancellationToken cancellationToken);

        Task<OperationResult<IModAnimView>> CreateBigWinAnimAsync(CancellationToken cancellationToken);

        Task<OperationResult<IDiceJackpotWinAnimView>> CreateJackpotWinAnimViewAsync(CancellationToken cancellationToken);
        
        Task<OperationResult<IJackpotDiceSignView>> CreateJackpotDiceSignAsync(CancellationToken cancellationToken);


        /// <summary>
        /// The special box likewise has a static icon and a separate animation view.
        /// </summary>
        Task<OperationResult<RemoteResourceContentView>> CreateSpecialBoxIconAsync(CancellationToken cancellationToken);
        
        Task<OperationResult<ISpecialBoxAnimView>> CreateSpecialBoxAnimAsync(CancellationToken cancellationToken);


        /// <summary>
        /// Creates the main minigame view itself, through the same OperationResult contract as the
        /// smaller pieces.
        /// </summary>
        Task<OperationResult<IDiceMetaMiniGameView>> CreateMinigameViewAsync(CancellationToken cancellationToken);

        Task<OperationResult<RemoteResourceContentView>> CreateSoundsSceneViewAsync(CancellationToken cancellationToken);

        /// <summary>
        /// The tutorial popup, the rewards map popup and the out-of-dice tooltip are created here
        /// as well.
        /// </summary>
        Task<OperationResult<ITutorialPopup>> CreateTutorialViewAsync(CancellationToken cancellationToken);

        Task<OperationResult<TierRewards.ITierRewardsPopup>> CreateRewardsMapViewAsync(CancellationToken cancellationToken);

        Task<OperationResult<IOutOfDiceTooltip>> CreateOutOfDiceTooltipAsync(CancellationToken cancellationToken);
    }
}
