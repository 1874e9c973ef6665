/*
 * Builds the story trail mini game only while the info provider reports the feature and its mini
 * game as active; otherwise it returns an empty result. The mini game view, the mini game's world,
 * the quest bar and the progress bar are created together, and if one fails, the created ones are
 * disposed. The quest bar's rewards component is then filled from the mini game's quest. The three
 * views are attached to the mini game view, and the injected creation function builds the game
 * from that view, the controller and the room-start flag.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomModules.StoryTrail.Common;
using BB.Bingo.RoomModules.StoryTrail.MiniGame.Views;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards.Command;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame
{
    /// <summary>
    /// Builds the story trail mini game while the server's modules hold one: the mini game's view
    /// with the mini game's world, the quest bar (with the quest's rewards) and the progress bar in
    /// it, all or none. After a round (the round mini games' call) it is not triggered on the room's
    /// start.
    /// </summary>
    internal class StoryTrailMiniGameFactory : IStoryTrailMiniGameFactory
    {
        private readonly IStoryTrailInfoProvider _infoProvider;
        private readonly IStoryTrailViewsFactory _viewsFactory;
        private readonly IStoryTrailWorldViewFactory _worldViewFactory;
        private readonly IStoryTrailPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        /// <summary>
        /// Builds the mini game from its assembled view, the controller and the room-start flag;
        /// StoryTrailMiniGame is registered as externally owned, so whoever receives it disposes
        /// it.
        /// </summary>
        private readonly Func<IStoryTrailMiniGameView, ControllerBase, bool, StoryTrailMiniGame> _createMiniGameFunc;

        public StoryTrailMiniGameFactory(IStoryTrailInfoProvider infoProvider, IStoryTrailViewsFactory viewsFactory,
            IStoryTrailWorldViewFactory worldViewFactory, IStoryTrailPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand, ISetupRewardsComponentCommand setupRewardsComponentCommand,
            Func<IStoryTrailMiniGameView, ControllerBase, bool, StoryTrailMiniGame> createMiniGameFunc)
        {
            _infoProvider = infoProvider;
            _viewsFactory = viewsFactory;
            _worldViewFactory = worldViewFactory;
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _createMiniGameFunc = createMiniGameFunc;
        }

        /// <summary>
        /// The round mini games entry point always passes false for the room-start flag.
        /// </summary>
        public Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token) =>
            CreateMiniGameAsync(false, controller, token);

        public async Task<OperationResult<IBingoMiniGame>> CreateMiniGameAsync(bool isTriggeredOnRoomStart, ControllerBase controller,
            CancellationToken token)
        {
            // Both flags must hold; this is rechecked even though the room start flow checks the
            // mini game flag first.
            if (!_infoProvider.IsActive || !_infoProvider.IsMiniGameActive)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            // The world is built from the mini game model because true is passed.
            var viewsResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _viewsFactory.CreateMiniGameViewAsync(token),
                () => _worldViewFactory.CreateWorldViewAsync(true, token),
                () => _createResourceCommand.ExecuteAsync<IStoryTrailQuestBarView>(_pathResolver.ResolveQuestBarViewPath(), DownloadSettings.Default, token),
                () => _viewsFactory.CreateMiniGameProgressBarViewAsync(token),
                token);
            if (viewsResult.IsCancelled)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            // The deconstruction order follows the order of the creation functions above.
            var (view, world, questBar, progressBar) = viewsResult.Result;
            // The rewards come from the mini game model's quest, not from the progress model.
            await _setupRewardsComponentCommand.ExecuteAsync(questBar.RewardsComponent, _infoProvider.MiniGameModel.Quest.Rewards, token);
            // The world, quest bar and progress bar are attached only after the rewards setup has
            // run.
            view.AddWorld(world);
            view.AddQuestBar(questBar);
            view.AddProgressBar(progressBar);
            // The room-start flag is passed through to the created mini game.
            return new OperationResult<IBingoMiniGame>(_createMiniGameFunc(view, controller, isTriggeredOnRoomStart));
        }
    }
}
