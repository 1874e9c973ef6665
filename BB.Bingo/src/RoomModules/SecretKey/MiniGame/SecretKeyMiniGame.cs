/*
 * Runs a pick mini-game in which the player reveals reward items. When it is shown, it starts
 * three background loads: animation views for the lost items, animation views for the won items,
 * and one internal view per won item. Each load is cached in a task field, so every later caller
 * awaits the same work. Each pick takes the won views at index picked-count minus one, runs the
 * view's pick action and records the chosen item's group. When picks finish, it plays the
 * unpicked-item animations with the lost views and then waits a fixed delay.
 */
namespace BB.Bingo.RoomModules.SecretKey.MiniGame
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Common;
    using Common.Models;
    using Controllers;
    using MiniGame.Views;
    using Monosyne;
    using Monosyne.Actions;
    using Monosyne.Actions.Interval;
    using RoundEvents.Promo.Badges.MiniGame;
    using Room.Common.Promo;
    using UI.ShowingBehavior;
    using UI.ShowingBehavior.Settings;
    using Bingo.Common.MiniGame.Common;
    using Bingo.Common.MiniGame.Pick;
    using Bingo.Common.Managers.Picks;
    using Bingo.Common.Managers.Picks.MultiPick;
    using ContentSystem;
    using Core;
    using Core.Utils;
    using Features.Models.Rewards;
    using Features.Resources.Remote.Models;
    using RoomBasis.RoundMiniGames.Common;
    using Bingo.Common.Services;
    using Utils;

    internal class SecretKeyMiniGame
        : PickMiniGameBase<ISecretKeyMiniGameView, SecretKeyMiniGameModel>
    {
        /// <summary>
        /// Milliseconds waited after the lost-item animations before OnFinishedAsync returns; the
        /// wait is skipped when IsGameDead is already true.
        /// </summary>
        private const int CompleteTimeoutMs = 1700;
        /// <summary>
        /// Delay in milliseconds handed to the auto-pick manager.
        /// </summary>
        private const int AutoPicksDelayMs = 500;

        private readonly SecretKeyMiniGameModel _miniGameModel;
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly ISecretKeyMiniGameViewsFactory _secretKeyMiniGameViewsFactory;
        private readonly Features.Resources.ICreateResourceCommand _createResourceCommand;
        private readonly MonosyneExt.Utils.IActionRunner _actionRunner;
        private readonly ISecretKeyInfoProvider _secretKeyInfoProvider;
        private readonly IMultiItemsAutoPickManagerFactory _pickManagerFactory;

        /// <summary>
        /// Cached loading tasks, null until the matching Create...Async method first runs and then
        /// reused, so each set of views is requested only once however many callers await it.
        /// </summary>
        private Task<OperationResult<ISecretKeyMiniGameAnimView>[]> _lostPickableItemsViewsLoadingTask;
        private Task<OperationResult<ISecretKeyMiniGameAnimView>[]> _wonPickableItemsViewsLoadingTask;
        private Task<OperationResult<ISecretKeyMiniGameInternalView>[]> _wonInternalViewsLoadingTask;
        /// <summary>
        /// Taken from the view at construction and cleared in Dispose.
        /// </summary>
        private IFramePulse _framePulse;

        public SecretKeyMiniGame(
            SecretKeyMiniGameModel miniGameModel,
            ISecretKeyMiniGameView miniGameView,
            IBingoRoomCommunicationService bingoRoomCommunicationService,
            ISecretKeyMiniGameViewsFactory secretKeyMiniGameViewsFactory,
            Features.Resources.ICreateResourceCommand createResourceCommand,
            MonosyneExt.Utils.IActionRunner actionRunner,
            ISecretKeyInfoProvider secretKeyInfoProvider,
            IMultiItemsAutoPickManagerFactory pickManagerFactory,
            System.Func<IPromosManager> roundPromosManagerCreateFunc,
            IMiniGamePromoViewFactory promoTimerViewFactory,
            ControllerBase controller)
            : base(miniGameModel, miniGameView, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
        {
            _miniGameModel = miniGameModel;
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _secretKeyMiniGameViewsFactory = secretKeyMiniGameViewsFactory;
            _createResourceCommand = createResourceCommand;
            _actionRunner = actionRunner;
            _secretKeyInfoProvider = secretKeyInfoProvider;
            _pickManagerFactory = pickManagerFactory;
            _framePulse = miniGameView.FramePulse;
        }

        public override RoundMiniGamePriority Priority { get; } = RoundMiniGamePriority.SecretKey;

        /// <summary>
        /// The first argument is the count of won items, which matches the length of the won-view
        /// arrays that OnPickedAsync indexes by pick count.
        /// </summary>
        protected override IMultiItemsPickManager CreatePickItemsManager()
        {
            return _pickManagerFactory.Create(
                _miniGameModel.PickableItems.Count(d => d.IsWon),
                MiniGameView,
                _miniGameModel.TimeLimitS,
                AutoPicksDelayMs,
                _framePulse);
        }

        /// <summary>
        /// The showingBehavior argument is not used: a generic behavior for this view with a fade
        /// setting of 1 is built instead, with ShowGameAndInterfaceComponents added to both the
        /// show and the hide options.
        /// </summary>
        public override Task OnShowAsync(IViewContext viewContext, IShowingBehavior showingBehavior, System.Threading.CancellationToken token)
        {
            var showSettings = new MiniGameGenericShowingBehavior(MiniGameView)
            {
                FadeSettings = new FadeSettings(1f)
            };
            showSettings.ShowOptions |= ShowingBehaviorOptions.ShowGameAndInterfaceComponents;
            showSettings.HideOptions |= ShowingBehaviorOptions.ShowGameAndInterfaceComponents;
            return base.OnShowAsync(viewContext, showSettings, token);
        }

        /// <summary>
        /// The three loads are started without being awaited, so they run while the game is on
        /// screen; later awaits in OnPickedAsync and OnFinishedAsync receive the cached tasks.
        /// </summary>
        public override async Task OnShowingAsync(System.Threading.CancellationToken token)
        {
            await base.OnShowingAsync(token);

            CreateLostItemsViewsAsync().AvoidUnobserved();
            CreateWonItemsViewsAsync().AvoidUnobserved();
            CreateWonInternalViewsAsync().AvoidUnobserved();
        }

        /// <summary>
        /// The reward shown depends on pick order rather than on the button pressed: after the
        /// first pick GetPickedItems().Count is 1, so index 0 of both won arrays is used, and after
        /// the second pick index 1 is used.
        /// </summary>
        protected override async Task OnPickedAsync(ItemSelection item)
        {
            var animViews = await CreateWonItemsViewsAsync();
            var animView = animViews[PicksItemsManager.GetPickedItems().Count - 1];
            // A reward view that did not complete, or a stop request, ends the pick without any
            // visuals.
            if (!animView.IsCompleted || StopToken.IsCancellationRequested)
            {
                return;
            }

            // The internal view is checked in the same way, so a pick shows visuals only when both
            // views for that index loaded.
            var internalViews = await CreateWonInternalViewsAsync();
            var internalView = internalViews[PicksItemsManager.GetPickedItems().Count - 1];
            if (internalView.IsCancelled || StopToken.IsCancellationRequested)
            {
                return;
            }

            // The pick action is awaited before the group index is saved.
            var pickVisualAction = MiniGameView.PickItem(item, animView.Result, internalView.Result);
            await _actionRunner.RunAsync(pickVisualAction, MiniGameView.FramePulse, StopToken);

            // Stores the group of the pressed button with the info provider.
            _secretKeyInfoProvider.SavePickedItemGroupIndex(MiniGameView.GetItemGroupById(item.Button.Id));
        }

        protected override async Task OnFinishedAsync(PicksResult picksResult)
        {
            // Runs before any lost-view work, so the message goes out even when the lost
            // animations are cancelled later.
            if (_miniGameModel.PickableItems.Any(item => item.IsWon && item.IsBiggestReward))
            {
                _bingoRoomCommunicationService.Send("SEND_MESSAGE");
            }

            // If any lost view was cancelled, or the game is stopping, the views that did load are
            // disposed here and no lost animations run.
            var loseViews = await CreateLostItemsViewsAsync();
            if (loseViews.Any(view => view.IsCancelled) || StopToken.IsCancellationRequested)
            {
                foreach (var view in loseViews.Where(task => task.IsCompleted))
                {
                    view.Result.Dispose();
                }

                return;
            }

            // Lost views are paired by index with the unpicked items, so there must be at least as
            // many lost views as unpicked items.
            var loseViewsResult = loseViews.Select(view => view.Result).ToArray();
            await RunLostPickableItemsAnimationsAsync(picksResult.UnpickedItems.ToArray(), loseViewsResult);

            if (IsGameDead)
            {
                return;
            }

            // Keeps the finished board on screen for CompleteTimeoutMs on the frame pulse, waiting
            // under StopToken.
            await MonosyneTimer.WaitSafeAsync(CompleteTimeoutMs, _framePulse, StopToken);
        }

        /// <summary>
        /// The frame pulse is cleared after the base disposal; CreatePickItemsManager and
        /// OnFinishedAsync read it.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _framePulse = null;
        }

        /// <summary>
        /// The field is assigned before the first await, so only the first call starts the load and
        /// registers the results; later calls, including concurrent ones, await the same task, and
        /// the views are registered once.
        /// </summary>
        private async Task<OperationResult<ISecretKeyMiniGameAnimView>[]> CreateLostItemsViewsAsync()
        {
            if (_lostPickableItemsViewsLoadingTask == null)
            {
                _lostPickableItemsViewsLoadingTask = Task.WhenAll(CreateViewsForPickableItems(_miniGameModel.LostPickableItems));
                var result = await _lostPickableItemsViewsLoadingTask;
                RegisterToBeDisposed(result);
                return result;
            }

            return await _lostPickableItemsViewsLoadingTask;
        }

        /// <summary>
        /// Same caching as CreateLostItemsViewsAsync, applied to the won items' reward views.
        /// </summary>
        private async Task<OperationResult<ISecretKeyMiniGameAnimView>[]> CreateWonItemsViewsAsync()
        {
            if (_wonPickableItemsViewsLoadingTask == null)
            {
                _wonPickableItemsViewsLoadingTask = Task.WhenAll(CreateViewsForPickableItems(_miniGameModel.WonPickableItems));
                var result = await _wonPickableItemsViewsLoadingTask;
                RegisterToBeDisposed(result);
                return result;
            }

            return await _wonPickableItemsViewsLoadingTask;
        }

        /// <summary>
        /// Loads one internal view per won item, all from the same InternalViewPath, so the array
        /// length equals the won-item count and lines up with the won reward views.
        /// </summary>
        private async Task<OperationResult<ISecretKeyMiniGameInternalView>[]> CreateWonInternalViewsAsync()
        {
            if (_wonInternalViewsLoadingTask == null)
            {
                _wonInternalViewsLoadingTask = Task.WhenAll(
                    _miniGameModel.WonPickableItems.Select(_ => CreateInternalAnimViewAsync()));

                var result = await _wonInternalViewsLoadingTask;
                RegisterToBeDisposed(result);
                return result;
            }

            return await _wonInternalViewsLoadingTask;
        }

        /// <summary>
        /// Starts one unpicked-item action per item at once and then waits for all of them, so the
        /// lost animations play together; views[i] must exist for every i below
        /// unselectedItems.Count.
        /// </summary>
        private async Task RunLostPickableItemsAnimationsAsync(
            IReadOnlyList<ItemSelection> unselectedItems,
            ISecretKeyMiniGameAnimView[] views)
        {
            var tasks = new List<Task>(unselectedItems.Count);
            for (var i = 0; i < unselectedItems.Count; i++)
            {
                var timerAction = MiniGameView.ShowUnpickedItem(unselectedItems[i], views[i]);
                tasks.Add(_actionRunner.RunAsync(timerAction, MiniGameView.FramePulse, StopToken));
            }

            await Task.WhenAll(tasks);
        }

        /// <summary>
        /// Starts one load per item in array order, so once Task.WhenAll completes, result index i
        /// belongs to pickableItems[i].
        /// </summary>
        private IList<Task<OperationResult<ISecretKeyMiniGameAnimView>>> CreateViewsForPickableItems(SecretKeyPickableItemModel[] pickableItems)
        {
            var tasks = new List<Task<OperationResult<ISecretKeyMiniGameAnimView>>>(pickableItems.Length);
            foreach (var item in pickableItems)
            {
                tasks.Add(
                    _secretKeyMiniGameViewsFactory.CreateAsync(
                        item.Reward,
                        StopToken));
            }

            return tasks;
        }

        private Task<OperationResult<ISecretKeyMiniGameInternalView>> CreateInternalAnimViewAsync()
        {
            return _createResourceCommand.ExecuteAsync<ISecretKeyMiniGameInternalView>(_miniGameModel.InternalViewPath, DownloadSettings.Default, StopToken);
        }

        /// <summary>
        /// Only completed results carry a view, and cancelled ones are skipped. While the game is
        /// alive, ownership passes to MiniGameView; otherwise the view is disposed immediately.
        /// </summary>
        private void RegisterToBeDisposed<T>(OperationResult<T>[] result)
            where T : System.IDisposable
        {
            var completedViews = result.Where(view => view.IsCompleted);
            foreach (var opResult in completedViews)
            {
                if (IsGameAlive)
                {
                    MiniGameView.AddOwnership(opResult.Result);
                }
                else
                {
                    opResult.Result.Dispose();
                }
            }
        }
    }
}
