/*
 * The world view is assembled in creation batches, each built all-or-nothing through
 * TransactionsFacade.CreateAllOrDisposeAsync. The world and character views come first. Then come
 * one road progress view and one milestone view per road milestone, and one milestone view per
 * crossroad that has a milestone. If any batch is cancelled, everything already created is
 * released and an empty result is returned. Otherwise the views are wired together by array index,
 * the character is placed, and the grand rewards are filled. Cancellation during that last step
 * disposes the world view.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.StoryTrail.MiniGame.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards.Command;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.StoryTrail.Common
{
    /// <summary>
    /// Builds the story trail world from the mini game's model (or, outside the mini game, from the
    /// progress model): the roads and crossroads as the config lays them out, a milestone view for
    /// every road and crossroad milestone (collected ones shown collected), the character on its
    /// road at its position, and the grand rewards.
    /// </summary>
    internal class StoryTrailWorldViewFactory : IStoryTrailWorldViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IStoryTrailPathResolver _pathResolver;
        /// <summary>
        /// Supplies the models the world is built from, and the config passed to the world view.
        /// </summary>
        private readonly IStoryTrailInfoProvider _infoProvider;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public StoryTrailWorldViewFactory(ICreateResourceCommand createResourceCommand, IStoryTrailPathResolver pathResolver,
            IStoryTrailInfoProvider infoProvider, ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _infoProvider = infoProvider;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        public async Task<OperationResult<IStoryTrailWorldView>> CreateWorldViewAsync(bool isMiniGameWorld, CancellationToken token)
        {
            // One flag picks the model for world, position and grand rewards alike, so the three
            // values always come from the same model.
            var world = isMiniGameWorld ? _infoProvider.MiniGameModel.World : _infoProvider.ProgressModel.World;
            var position = isMiniGameWorld ? _infoProvider.MiniGameModel.CurrentPosition : _infoProvider.ProgressModel.CurrentPosition;
            var grandRewards = isMiniGameWorld ? _infoProvider.MiniGameModel.GrandRewards : _infoProvider.ProgressModel.GrandRewards;

            // Each road milestone is flattened into a (road, milestone) pair and materialized
            // once. For example, roads with 2 and 3 milestones give 5 pairs, and index i then
            // matches the i-th progress view and the i-th milestone view created below.
            var roadMilestones = world.Roads.SelectMany(road => road.Milestones.Select(milestone => (road, milestone))).ToArray();
            // Crossroads without a milestone get no view and are never added to the world.
            var crossroads = world.Crossroads.Where(crossroad => crossroad.Milestone != null).ToArray();

            // Both views are created, or neither is kept.
            var mainViewsResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => Create<IStoryTrailWorldView>(_pathResolver.ResolveWorldViewPath(), token),
                () => Create<IStoryTrailCharacterView>(_pathResolver.ResolveCharacterViewPath(), token),
                token);
            if (mainViewsResult.IsCancelled)
            {
                return new OperationResult<IStoryTrailWorldView>();
            }

            // From here on, these two views must be disposed on every failure path.
            var (worldView, characterView) = mainViewsResult.Result;
            // All three batches are awaited in turn, even when an earlier one was cancelled, and
            // the check below covers all of them.
            var roadProgressResult = await TransactionsFacade.CreateAllOrDisposeAsync(token, roadMilestones.Select(_ =>
                Create<IStoryTrailRoadProgressView>(_pathResolver.ResolveRoadProgressViewPath(), token)).WrapTasksWithFunc());
            // The milestone's type selects the milestone view's asset path.
            var roadMilestonesResult = await TransactionsFacade.CreateAllOrDisposeAsync(token, roadMilestones.Select(m =>
                Create<IStoryTrailMilestoneView>(_pathResolver.ResolveMilestoneViewPath(m.milestone.Type), token)).WrapTasksWithFunc());
            var crossroadMilestonesResult = await TransactionsFacade.CreateAllOrDisposeAsync(token, crossroads.Select(c =>
                Create<IStoryTrailMilestoneView>(_pathResolver.ResolveMilestoneViewPath(c.Milestone.Type), token)).WrapTasksWithFunc());
            // Any cancelled batch fails the whole world.
            if (roadProgressResult.IsCancelled || roadMilestonesResult.IsCancelled || crossroadMilestonesResult.IsCancelled)
            {
                // All or nothing: what was created is released.
                worldView.Dispose();
                characterView.Dispose();
                // Batches that completed hold live views, so they are disposed; cancelled batches
                // have already released theirs.
                roadProgressResult.DisposeIfCompleted();
                roadMilestonesResult.DisposeIfCompleted();
                crossroadMilestonesResult.DisposeIfCompleted();
                return new OperationResult<IStoryTrailWorldView>();
            }

            var roadProgressViews = roadProgressResult.Result;
            var roadMilestoneViews = roadMilestonesResult.Result;
            var crossroadMilestoneViews = crossroadMilestonesResult.Result;
            // The world is initialized with the config and the world model before any milestone or
            // the character is added to it.
            worldView.Initialize(_infoProvider.Config, world);
            for (var i = 0; i < roadMilestones.Length; i++)
            {
                var (road, milestone) = roadMilestones[i];
                // The milestone view sits inside its road progress view, and that progress view is
                // what the world places on the road at the milestone's position.
                roadProgressViews[i].AddMilestone(roadMilestoneViews[i]);
                if (milestone.IsCollected)
                {
                    roadMilestoneViews[i].SetCollectedState();
                }
                worldView.AddRoadMilestone(roadProgressViews[i], road.Id, milestone.Position);
            }
            for (var i = 0; i < crossroads.Length; i++)
            {
                if (crossroads[i].Milestone.IsCollected)
                {
                    crossroadMilestoneViews[i].SetCollectedState();
                }
                // Crossroad milestones are placed directly, keyed by crossroad id and milestone
                // type.
                worldView.AddCrossroadMilestone(crossroadMilestoneViews[i], crossroads[i].Id, crossroads[i].Milestone.Type);
            }

            worldView.AddCharacter(characterView, position.RoadId);
            // Progress is the position against the whole road's length; for example, position 4 on
            // a road of length 10.
            characterView.SetProgress(position.Position, world.GetRoadById(position.RoadId).Length);

            // The grand rewards are filled last, once all the views are in place.
            await _setupRewardsComponentCommand.ExecuteAsync(worldView.GrandRewardsComponent, grandRewards, token);
            if (token.IsCancellationRequested)
            {
                // The caller receives an empty result, so the assembled world view is disposed
                // here.
                worldView.Dispose();
                return new OperationResult<IStoryTrailWorldView>();
            }
            return new OperationResult<IStoryTrailWorldView>(worldView);
        }

        /// <summary>
        /// Loads a view with default download settings; it does no setup of its own.
        /// </summary>
        private Task<OperationResult<T>> Create<T>(string path, CancellationToken token) where T : BB.Assets.IContentView
        {
            return _createResourceCommand.ExecuteAsync<T>(path, DownloadSettings.Default, token);
        }
    }
}
