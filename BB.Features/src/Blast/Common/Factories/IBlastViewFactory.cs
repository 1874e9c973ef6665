/*
 * Creates the Blast minigame's views and loads its configs asynchronously, and every call can be
 * cancelled by token. The view creators return an IOperationResult the caller must check. The
 * tutorial, animation and boards config getters return the config directly. It also inherits the
 * progress pass milestone and popup view factories.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Blast.Common.Minigame;
using BB.Features.Blast.Common.Minigame.Components;
using BB.Features.Blast.Common.Minigame.Popups.Views;
using BB.Features.Blast.Common.Minigame.Views;
using BB.Features.Blast.Common.Models;
using BB.Features.Blast.Common.Tutorial.Common;
using BB.Features.Blast.Common.Tutorial.Views;
using BB.Features.Models;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Factories;
using Core;

namespace BB.Features.Blast.Common.Factories
{
    internal interface IBlastViewFactory : 
        IProgressPassMilestoneViewFactory,
        IProgressPassPopupViewFactory
    {
        Task<BlastTutorialConfig> GetTutorialConfigAsync(CancellationToken token);
        Task<BlastMinigameAnimationConfig> GetMinigameAnimationConfigAsync(CancellationToken token);
        /// <summary>
        /// Receives the list of cell data models that the popup's board is built from.
        /// </summary>
        Task<IOperationResult<IBlastMinigamePopupView>> CreateMinigamePopupViewAsync(IReadOnlyList<BlastCellDataModel> cellDataModels, CancellationToken token);
        Task<IOperationResult<IBlastRulesPagePopupView>> CreateRulesPagePopupViewAsync(CancellationToken token);
        /// <summary>
        /// Besides the token, the not-eligible popup needs an int theme id and a ResourceInfoModel.
        /// </summary>
        Task<IOperationResult<IBlastNonEligiblePopupView>> CreateNonEligiblePopupViewAsync(int themeId, ResourceInfoModel resourceInfo, CancellationToken token);
        /// <summary>
        /// Takes a board id, as IBlastPathResolver.ResolveBlastItemViewPath does, and returns a
        /// RemoteResourceContentView rather than an interface.
        /// </summary>
        Task<IOperationResult<RemoteResourceContentView>> CreateBlastItemViewAsync(int boardId, CancellationToken token);
        Task<IOperationResult<RemoteResourceContentView>> CreateExtraPickItemViewAsync(CancellationToken token);
        Task<IOperationResult<IBlastTutorialView>> CreateTutorialViewAsync(CancellationToken token);
        Task<IOperationResult<IBlastRewardFlyContainerView>> CreateRewardFlyContainerViewAsync(CancellationToken token);
        /// <summary>
        /// Builds a content view for a single RewardModel.
        /// </summary>
        Task<IOperationResult<IContentView>> CreateRewardViewAsync(RewardModel cellRewardViewModel, CancellationToken token);
        Task<BlastMinigameBoardsConfig> GetBoardsConfigAsync(CancellationToken token);

    }
}
