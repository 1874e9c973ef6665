/*
 * Shows a popup that collects the rewards of a set of team cycle milestones, and claims rewards as
 * the animator reports each one reaching its widget. OnInitialize groups the milestone rewards
 * into lists and builds the popup from the first reward of each group. OnStart subscribes to popup
 * and animator events, then awaits the show command and completes or cancels the controller with
 * its result. Once the popup is shown, the animator plays over the grouped rewards, and the popup
 * is closed if the controller is still alive. OnStop removes the handlers that OnStart added, and
 * OnDispose disposes the popup and the animator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using BB.Features.Rewards;
using BB.Features.Teams.CollectMilestones.Animators;
using BB.Features.Teams.CollectMilestones.Views;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Monosyne;

namespace BB.Features.Teams.CollectMilestones
{
    internal class TeamsCollectMilestonesPopupController : ControllerWithResultBase
    {
        private readonly IReadOnlyList<TeamGameCycleMilestoneModel> _milestones;
        private readonly bool _isPreviousCycle;
        private readonly ITeamsCollectMilestonesViewsFactory _viewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ITeamsEventDispatcher _teamsEventDispatcher;
        private readonly IRewardsManager _rewardsManager;
        private readonly ITeamsCollectMilestonesPopupAnimator _animator;
        /// <summary>
        /// Null until OnInitialize runs. Later methods dereference it with the null-forgiving
        /// operator, so they depend on OnInitialize having run first.
        /// </summary>
        private ITeamsCollectMilestonesPopup? _popup;
        /// <summary>
        /// Holds one list per display group. It is built once in OnInitialize and handed in full to
        /// the animator in OnShown.
        /// </summary>
        private List<List<RewardModel>>? _rewardList;

        public TeamsCollectMilestonesPopupController(Parameters parameters, ITeamsCollectMilestonesViewsFactory viewsFactory, IShowPopupCommand showPopupCommand,
            Func<ITeamsCollectMilestonesPopupAnimator> animatorFactory, ITeamsEventDispatcher teamsEventDispatcher, IRewardsManager rewardsManager)
        {
            _milestones = parameters.Milestones;
            _isPreviousCycle = parameters.IsPreviousCycle;
            _viewsFactory = viewsFactory;
            _showPopupCommand = showPopupCommand;
            _teamsEventDispatcher = teamsEventDispatcher;
            _rewardsManager = rewardsManager;
            // The factory is called once per controller, so each controller owns its own animator
            // and disposes it in OnDispose.
            _animator = animatorFactory();
        }

        protected override void OnInitialize()
        {
            _rewardList = GroupMilestoneRewards();
            // Only the first reward of each group goes to the popup, as that group's
            // representative. The full groups are kept for the animation.
            _popup = _viewsFactory.CreateCollectMilestonesPopup(_milestones, _rewardList.SelectArray(x => x.First()), _isPreviousCycle);
        }

        protected override async void OnStart()
        {
            _popup!.Shown += OnShown;
            _popup.Appearing += OnAppearing;
            _animator.RewardReachedWidget += OnRewardReachedWidget;

            // The controller can be stopped while this await is pending, so the result is checked
            // against IsControllerDead before completing.
            var result = await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken, new TeamsCollectPopupShowingBehavior());

            if (result.IsCancelled || IsControllerDead)
            {
                Cancel();
                return;
            }

            Complete(result.Result);
        }

        protected override void OnStop()
        {
            _popup!.Shown -= OnShown;
            _popup.Appearing -= OnAppearing;
            _animator.RewardReachedWidget -= OnRewardReachedWidget;
        }

        protected override void OnDispose()
        {
            _popup!.Dispose();
            _animator.Dispose();
        }

        private List<List<RewardModel>> GroupMilestoneRewards()
        {
            // This is a lazy sequence, and each of the four queries below enumerates it on its
            // own.
            var rewards = _milestones.SelectMany(x => x.Rewards);

            // Ordinary rewards are grouped by type, so matching-type rewards from different
            // milestones share one list. Groups appear in the order their type is first met.
            var regularRewards = rewards
                .Where(x => x.Type.NotIn(RewardType.Powerups, RewardType.RewardContainer, RewardType.PantryPass))
                .GroupBy(x => x.Type)
                .Select(x => x.ToList())
                .ToList();

            // Power-ups are grouped by item id instead of type. The groups are then ordered
            // descending by the id cast to PowerUpType, using TeamsPowerUpComparer.
            var powerUpsRewards = rewards
                .Where(x => x.Type == RewardType.Powerups)
                .GroupBy(x => x.ItemId)
                .OrderByDescending(x => (PowerUpType)x.Key, new TeamsPowerUpComparer())
                .Select(x => x.ToList());

            // Containers and pantry passes are never merged. Each one becomes its own single-item
            // list.
            var rewardContainers = rewards
                .Where(x => x.Type == RewardType.RewardContainer)
                .Select(x => new List<RewardModel> { x });

            var pantryPassRewards = rewards
                .Where(x => x.Type == RewardType.PantryPass)
                .Select(x => new List<RewardModel> { x });

            // The final order is regular groups, then power-up groups, then containers, then
            // pantry passes.
            regularRewards.AddRange(powerUpsRewards);
            regularRewards.AddRange(rewardContainers);
            regularRewards.AddRange(pantryPassRewards);

            return regularRewards;
        }

        /// <summary>
        /// If StopToken ends the controller during the animation, the popup is not closed here.
        /// </summary>
        private async void OnShown()
        {
            await _animator.ShowAnimationAsync(_popup!, _milestones, _rewardList!, StopToken);
            if (IsControllerAlive)
            {
                _popup!.DoClose(Unit.Nothing);
            }
        }

        private void OnAppearing()
        {
            _teamsEventDispatcher.DispatchCollectPopupIsShown(_isPreviousCycle);
        }

        private void OnRewardReachedWidget(RewardModel rewardModel)
        {
            // Claims all pending Teams rewards of the reached reward's type, not only this model,
            // using the ForEach dispatching mode.
            _rewardsManager.ClaimAll(RewardEvent.Teams, rewardModel.Type, RewardCollectedDispatchingMode.ForEach);
        }

        /// <summary>
        /// Carries the milestones to collect and the previous-cycle flag. Both the popup setup and
        /// the appearing event use the flag.
        /// </summary>
        public sealed class Parameters
        {
            public readonly IReadOnlyList<TeamGameCycleMilestoneModel> Milestones;
            public readonly bool IsPreviousCycle;

            public Parameters(IReadOnlyList<TeamGameCycleMilestoneModel> milestones, bool isPreviousCycle)
            {
                Milestones = milestones;
                IsPreviousCycle = isPreviousCycle;
            }
        }
    }
}
