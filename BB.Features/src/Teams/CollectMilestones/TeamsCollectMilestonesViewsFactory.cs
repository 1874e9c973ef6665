/*
 * Builds the views of the collect-milestones popup: the popup itself, one cave view per milestone,
 * and reward views. Reward views are made synchronously for the popup's initial rows, and
 * asynchronously for views requested later. Popup creation splits the representative rewards into
 * non-style-UI and style-UI sets, caps each set at the popup's per-row maximum, and passes them
 * with the caves to the popup's Setup. The async path requests the reward frame and its content
 * together. It disposes both if the token fires after they arrive, so a caller gets either a
 * set-up view or a cancelled result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.Teams.CollectMilestones.Views;
using BB.Features.Teams.Common.Models;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Features.Teams.CollectMilestones
{
    internal class TeamsCollectMilestonesViewsFactory : ITeamsCollectMilestonesViewsFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly ITeamsCollectMilestonesPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IRewardViewFactory _rewardViewFactory;

        public TeamsCollectMilestonesViewsFactory(IUiFactory uiFactory, ITeamsCollectMilestonesPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand, IRewardViewFactory rewardViewFactory)
        {
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _rewardViewFactory = rewardViewFactory;
        }

        public ITeamsCollectMilestonesPopup CreateCollectMilestonesPopup(IReadOnlyList<TeamGameCycleMilestoneModel> milestones, IReadOnlyList<RewardModel> rewards, bool isPreviousCycle)
        {
            var popup = _uiFactory.Create<ITeamsCollectMilestonesPopup>(_pathResolver.ResolveCollectMilestonePopupPath(), initialize: true);
            // Caves follow milestone order, and each is set up with its milestone's Index.
            var caveViews = milestones.SelectArray(x => CreateCaveView(x.Index));
            var rewardViews = GetRewardViews(rewards, x => !x.IsStyleUi(), popup);
            // Each split is capped on its own, so up to twice MaxRewardsCountPerRow reward views
            // can be created.
            var rewardViewsStyleUiImages = GetRewardViews(rewards, x => x.IsStyleUi(), popup);
            popup.Setup(caveViews, rewardViews, rewardViewsStyleUiImages);
            if (isPreviousCycle)
            {
                popup.SetPreviousCycle();
            }      
            return popup;
        }

        public async Task<OperationResult<ITeamsCollectMilestonePopupRewardView>> CreateRewardViewAsync(RewardModel rewardModel, CancellationToken token)
        {
            // The frame view and the reward content are requested together as a pair through
            // TransactionsFacade. If that operation is cancelled, no views are returned.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(() => _createResourceCommand.ExecuteAsync<ITeamsCollectMilestonePopupRewardView>(_pathResolver.ResolveMilestoneRewardViewPath(), DownloadSettings.Default, token),
                () => _rewardViewFactory.CreateAsync(rewardModel, token), token);

            if (result.IsCancelled)
            {
                return new OperationResult<ITeamsCollectMilestonePopupRewardView>();
            }

            // The token can fire after both objects were created. In that case both are disposed
            // here and a cancelled result is returned.
            if (token.IsCancellationRequested)
            {
                result.Result.Item1.DisposeIfNotNull();
                result.Result.Item2.DisposeIfNotNull();

                return new OperationResult<ITeamsCollectMilestonePopupRewardView>();
            }

            var rewardView = result.Result.Item1;

            // Unlike the synchronous row views, this view shows the reward's actual amount.
            rewardView.Setup(result.Result.Item2, rewardModel.Amount);

            return new OperationResult<ITeamsCollectMilestonePopupRewardView>(rewardView);
        }

        public async Task<OperationResult<ITeamsCollectMilestonePopupRewardView>> CreateFlyToTopRewardViewAsync(RewardModel rewardModel, CancellationToken token)
        {
            var flyToTopViewResult = await CreateRewardViewAsync(rewardModel, token);

            if(flyToTopViewResult.IsCancelled || token.IsCancellationRequested)
            {
                // Disposes the view if one was created before cancellation was noticed.
                flyToTopViewResult.DisposeIfCompleted();

                return new OperationResult<ITeamsCollectMilestonePopupRewardView>();
            }
            
            // Switches the view to the static state right away, so it is visible without a
            // scale-in.
            flyToTopViewResult.Result.SetVisible();

            return flyToTopViewResult;
        }

        private ITeamsCollectMilestonePopupRewardView CreateRewardView(RewardModel rewardModel)
        {
            var rewardView = _uiFactory.Create<ITeamsCollectMilestonePopupRewardView>(_pathResolver.ResolveMilestoneRewardViewPath(), initialize: true);
            var rewardContentView = _rewardViewFactory.Create(rewardModel);

            // Row views start at amount 0. SumUpAmount can raise this later.
            rewardView.Setup(rewardContentView, 0);

            return rewardView;
        }

        private ITeamsCollectMilestonesCaveView CreateCaveView(int index)
        {
            var caveView = _uiFactory.Create<ITeamsCollectMilestonesCaveView>(_pathResolver.ResolveMilestoneCaveViewPath(), initialize: true);

            caveView.Setup(index);

            return caveView;
        }

        private ITeamsCollectMilestonePopupRewardView[] GetRewardViews(IReadOnlyList<RewardModel> rewards, System.Func<RewardModel, bool> condition, ITeamsCollectMilestonesPopup popup)
        {
            // Keeps input order and takes at most MaxRewardsCountPerRow matches. For example, with
            // a maximum of 4 and 6 matching rewards, only the first 4 get views.
            return rewards.Where(condition).Take(popup.Config.MaxRewardsCountPerRow).SelectArray(CreateRewardView);
        }
    }
}
