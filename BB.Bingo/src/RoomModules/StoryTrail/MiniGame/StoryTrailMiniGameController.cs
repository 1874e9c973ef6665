using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Exception;
using BB.Bingo.RoomModules.StoryTrail.Common;
using BB.Bingo.RoomModules.StoryTrail.Common.Communication.Processor;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Bingo.RoomModules.StoryTrail.MiniGame.Views;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame
{
    /// <summary>
    /// Plays one session of the trail in the world on screen: the character walks the round's
    /// progress from its position, collecting the milestones and quest items it passes (a quest
    /// whose last item is collected asks the server for the next one); at a crossroad the player
    /// picks the left or right road (the default one when the choice time runs out or there is no
    /// choice) and the server confirms the choice with the progress left. A world walked to its
    /// end shows the grand win; the server then hands the next world's mini game on. Completes
    /// with Unit.Nothing, with the model's position moved and its round progress used up; fails
    /// with a BingoGameException when the server's answer is an error.
    /// </summary>
    internal class StoryTrailMiniGameController : ControllerWithResultBase<Unit>
    {
        private const int ErrorCode = 35026;

        private readonly StoryTrailMiniGameModel _model;
        private readonly IStoryTrailMiniGameView _view;
        private readonly IStoryTrailMessageProcessor _messageProcessor;
        private readonly IStoryTrailAnimator _animator;
        private readonly IStoryTrailInfoProvider _infoProvider;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IStoryTrailPathResolver _pathResolver;
        private readonly GameSession _gameSession;

        public StoryTrailMiniGameController(Parameters parameters,
            IStoryTrailAnimator animator,
            IStoryTrailInfoProvider infoProvider,
            ICreateResourceCommand createResourceCommand,
            IStoryTrailPathResolver pathResolver,
            GameSession gameSession)
        {
            _gameSession = gameSession;
            _model = parameters.MiniGameModel;
            _view = parameters.MiniGameView;
            _messageProcessor = parameters.MessageProcessor;
            _animator = animator;
            _infoProvider = infoProvider;
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public override bool HasFastInitialization => true;

        private StoryTrailQuestModel Quest => _model.Quest;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            try
            {
                await PlaySessionAsync();
                Complete(Unit.Nothing);
            }
            catch (BingoGameException e)
            {
                Fail(e);
            }
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }

        private async Task PlaySessionAsync()
        {
            await AddQuestViewsAsync();
            _view.QuestBar.SetCollectedItemsCount(Quest.CollectedItemsCount, Quest.RequiredItemsCount);
            _view.ProgressCounter.SetMode(_model.ModeIndex);
            _view.ProgressCounter.SetProgress(_model.WonBingoCount, _model.RoundProgress);
            _view.Tutorial.SetPlayerName(GetPlayerName());
            _view.CenterByCharacterPosition();
            await _animator.ShowProgressAsync(_view, _model.TutorialBubbleDurationMs, _model.IsShowTutorial, true, StopToken);

            var road = _model.World.GetRoadById(_model.CurrentPosition.RoadId);
            var position = _model.CurrentPosition.Position;
            var left = _model.RoundProgress;
            while (IsControllerAlive && left > 0)
            {
                if (position == road.Length)
                {
                    // At the crossroad the road leads to: on to the next road, or, at the world's
                    // end, the server's next world.
                    var direction = _model.World.GetDirectionByRoadId(road.Id);
                    var roadId = direction.IsFinal ? direction.DefaultRoadId : await ChooseRoadAsync(direction);
                    var nextRoad = direction.IsFinal ? road : _model.World.GetRoadById(roadId);
                    var expectedLeft = direction.IsFinal ? left : Math.Max(0, left - nextRoad.Length);
                    var result = await _messageProcessor.ProcessChooseRoadMessageAsync(roadId, expectedLeft, StopToken);
                    if (IsControllerDead)
                    {
                        return;
                    }

                    if (!result.IsSuccess)
                    {
                        throw new BingoGameException(ErrorCode, result.ErrorMessage);
                    }

                    _infoProvider.UpdateSummaryModel(result.SummaryModel);
                    if (direction.IsFinal || result.IsOverComplete)
                    {
                        // This world is walked; the progress left is the next world's round
                        // progress, in the mini game the server hands on.
                        _model.IsOverComplete = result.IsOverComplete;
                        _model.RoundProgress = 0;
                        if (result.IsOverComplete)
                        {
                            _infoProvider.UpdateMiniGameData(result.MiniGameModel);
                        }

                        return;
                    }

                    road = nextRoad;
                    position = 0;
                    _view.World.DisplaceCharacter(road);
                    _model.CurrentPosition = new StoryTrailCurrentPositionModel(road.Id, position);
                    continue;
                }

                var target = Math.Min(road.Length, position + left);
                left -= target - position;
                await WalkAsync(road, position, target);
                position = target;
                _model.CurrentPosition = new StoryTrailCurrentPositionModel(road.Id, position);
                _model.RoundProgress = left;
                _view.ProgressCounter.SetProgress(_model.WonBingoCount, left);

                if (position == road.Length)
                {
                    await ArriveAtCrossroadAsync(_model.World.GetCrossroadById(road.ToCrossroadId));
                }
            }
        }

        /// <summary>
        /// Walks the road from one position to another, stopping at each milestone and quest item
        /// on the way (the road's end is the crossroad's, see ArriveAtCrossroadAsync).
        /// </summary>
        private async Task WalkAsync(StoryTrailRoadModel road, int from, int to)
        {
            var stops = road.Milestones.Where(m => !m.IsCollected).Select(m => m.Position)
                .Concat(QuestItems(StoryTrailQuestItemLocation.Road).Where(i => i.RoadId == road.Id).Select(i => i.Position))
                .Where(p => p > from && p <= to).Distinct().OrderBy(p => p);
            foreach (var stop in stops)
            {
                await _animator.MoveCharacterAsync(_view, stop, false, StopToken);
                var milestone = road.Milestones.FirstOrDefault(m => m.Position == stop && !m.IsCollected);
                if (milestone != null && IsControllerAlive)
                {
                    await _animator.CollectRoadMilestoneAsync(_view, milestone, road.Id, StopToken);
                }

                var item = QuestItems(StoryTrailQuestItemLocation.Road).FirstOrDefault(i => i.RoadId == road.Id && i.Position == stop);
                await CollectQuestItemAsync(item);
            }

            if (IsControllerAlive)
            {
                await _animator.MoveCharacterAsync(_view, to, true, StopToken);
            }
        }

        private async Task ArriveAtCrossroadAsync(StoryTrailCrossroadModel crossroad)
        {
            if (crossroad.Milestone != null && !crossroad.Milestone.IsCollected && IsControllerAlive)
            {
                await _animator.CollectCrossroadMilestoneAsync(_view, crossroad.Milestone, crossroad.Id, StopToken);
            }

            await CollectQuestItemAsync(QuestItems(StoryTrailQuestItemLocation.Crossroad).FirstOrDefault(i => i.CrossroadId == crossroad.Id));
            if (crossroad.Direction.IsFinal && IsControllerAlive)
            {
                await _animator.ShowGrandWinAnimationsAsync(_view, StopToken);
            }
        }

        /// <summary>
        /// A quest's item counts once; the last one completes the quest and the next quest's
        /// cycle comes from the server.
        /// </summary>
        private async Task CollectQuestItemAsync(StoryTrailQuestItemModel item)
        {
            if (item == null || IsControllerDead)
            {
                return;
            }

            Quest.CollectedItemsCount++;
            if (Quest.CollectedItemsCount < Quest.RequiredItemsCount)
            {
                await _animator.CollectQuestItemAsync(_view, item, Quest, StopToken);
                return;
            }

            await _animator.CompleteQuestAsync(_view, item, Quest, StopToken);
            var result = await _messageProcessor.ProcessGetQuestMessageAsync(Quest.Cycle + 1, StopToken);
            if (IsControllerDead)
            {
                return;
            }

            if (!result.IsSuccess)
            {
                throw new BingoGameException(ErrorCode, result.ErrorMessage);
            }

            _infoProvider.UpdateQuestModel(result);
            await _animator.ShowNextQuestAsync(_view, Quest, StopToken);
        }

        /// <summary>
        /// The player's pick of the left or right road; without a pick within the choice time, or
        /// at a crossroad with one way on, the default road.
        /// </summary>
        private async Task<int> ChooseRoadAsync(StoryTrailDirectionModel direction)
        {
            if (!direction.IsMultiple)
            {
                return direction.DefaultRoadId;
            }

            using (var choiceTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken))
            {
                var chooser = _view.RoadChooser;
                var left = TaskUtils.FromEventSafe(a => chooser.LeftButtonClicked += a, a => chooser.LeftButtonClicked -= a, choiceTokenSource.Token);
                var right = TaskUtils.FromEventSafe(a => chooser.RightButtonClicked += a, a => chooser.RightButtonClicked -= a, choiceTokenSource.Token);
                var timeout = MonosyneTimer.WaitSafeAsync(_model.RoadChoiceDurationMs, _view.FramePulse, choiceTokenSource.Token);
                chooser.Show();
                var chosen = await Task.WhenAny(left, right, timeout);
                choiceTokenSource.Cancel();

                var roadId = chosen == left ? direction.LeftRoadId : chosen == right ? direction.RightRoadId : direction.DefaultRoadId;
                await (roadId == direction.LeftRoadId ? chooser.ChooseLeftAsync() : chooser.ChooseRightAsync());
                return roadId;
            }
        }

        /// <summary>The tutorial greets the player by name, cut to the config's length, or by the default name.</summary>
        private string GetPlayerName()
        {
            var config = _infoProvider.Config;
            var name = _gameSession.UserProfile.HasUserName ? _gameSession.UserProfile.UserName : config.TutorialDefaultName;
            return name.Length > config.TutorialUserNameMaxLength ? name.Substring(0, config.TutorialUserNameMaxLength) : name;
        }

        /// <summary>The quest's items still to collect (none before the quest starts).</summary>
        private System.Collections.Generic.IEnumerable<StoryTrailQuestItemModel> QuestItems(StoryTrailQuestItemLocation location) =>
            Quest.IsStarted ? Quest.Items.Where(i => !i.IsCollected && i.Location == location) : Enumerable.Empty<StoryTrailQuestItemModel>();

        /// <summary>
        /// Puts the quest's characters on their start points and its items still to collect on
        /// the world, which the world's factory leaves without them.
        /// </summary>
        private async Task AddQuestViewsAsync()
        {
            foreach (var point in Quest.StartPoints.RoadStartPoints)
            {
                var view = await CreateAsync<IStoryTrailQuestCharacterView>(_pathResolver.ResolveQuestCharacterViewPath());
                if (view != null) _view.World.AddRoadQuestCharacter(view, point.RoadId);
            }

            foreach (var point in Quest.StartPoints.CrossroadStartPoints)
            {
                var view = await CreateAsync<IStoryTrailQuestCharacterView>(_pathResolver.ResolveQuestCharacterViewPath());
                if (view != null) _view.World.AddCrossroadQuestCharacter(view, point.CrossroadId);
            }

            foreach (var item in QuestItems(StoryTrailQuestItemLocation.Road).Concat(QuestItems(StoryTrailQuestItemLocation.Crossroad)))
            {
                var view = await CreateAsync<IStoryTrailQuestItemView>(_pathResolver.ResolveQuestItemViewPath());
                if (view == null) continue;
                if (item.Location == StoryTrailQuestItemLocation.Road) _view.World.AddRoadQuestItem(view, item.RoadId, item.Position);
                else _view.World.AddCrossroadQuestItem(view, item.CrossroadId);
            }
        }

        private async Task<T> CreateAsync<T>(string path) where T : class, BB.Assets.IContentView
        {
            var result = await _createResourceCommand.ExecuteAsync<T>(path, DownloadSettings.Default, StopToken);
            return result.IsCompleted ? result.Result : null;
        }

        internal class Parameters
        {
            public readonly StoryTrailMiniGameModel MiniGameModel;
            public readonly IStoryTrailMiniGameView MiniGameView;
            public readonly IStoryTrailMessageProcessor MessageProcessor;

            public Parameters(StoryTrailMiniGameModel miniGameModel, IStoryTrailMiniGameView miniGameView,
                IStoryTrailMessageProcessor messageProcessor)
            {
                MiniGameModel = miniGameModel;
                MiniGameView = miniGameView;
                MessageProcessor = messageProcessor;
            }
        }
    }
}
