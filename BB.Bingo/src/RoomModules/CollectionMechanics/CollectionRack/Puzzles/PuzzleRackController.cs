/*
 * Shows the puzzle collection rack in the bingo room and keeps its puzzle panel and tier rewards
 * current. OnStart loads the rack view, fills its rewards component for the session's current
 * tier, builds the puzzle panel into the view's placeholders and attaches the view under the
 * layout's "history_rack" node. Only after that does it subscribe to room, level, tier-completion
 * and collection events. Those handlers re-run SetRewardsAsync for a tier number or update the
 * panel. OnStop detaches the panel, removes the view, unsubscribes and clears the view field,
 * which marks the rack inactive.
 */
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Puzzles.Views;
using BB.Bingo.RoomModules.CollectionMechanics.Common;
using BB.Bingo.RoomModules.CollectionMechanics.Common.Models;
using BB.Commands;
using BB.Controllers;
using BB.Features.CollectionPass.Indication;
using BB.Features.City.Tiers;
using BB.Features.Inventory;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.User.Inventory.CitiesCompleted;
using BB.Features.User.Inventory.Collections;
using BB.Features.User.Inventory.Experience;
using BB.Features.User.Models;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Puzzles
{
    internal class PuzzleRackController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly ICollectionMechanicsViewFactory _collectionMechanicsViewFactory;
        private readonly ICollectionMechanicsInfoProvider _infoProvider;
        private readonly IBingoSession _bingoSession;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly ICollectionPuzzlePanelBuilder _collectionPuzzlePanelBuilder;
        private readonly ICollectionsEventProducer _collectionsEventProducer;
        private readonly IExperienceEventProducer _experienceEventProducer;
        private readonly ICitiesCompletedEventProducer _citiesCompletedEventProducer;
        private readonly IOpenUserInventoryCommand _openUserInventoryCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        
        /// <summary>
        /// Assigned only after the view exists and its first rewards are set; stays null if start
        /// is cancelled or the controller dies before the panel is built.
        /// </summary>
        private ICollectionPuzzlePanel _collectionPanel;
        private IPuzzleRackView _puzzleRackView = null;
        
        /// <summary>
        /// Non-null means ShowPuzzleRackViewAsync got a view; OnStop resets it to null.
        /// </summary>
        private bool IsPuzzleRackViewActive => _puzzleRackView != null;

        public PuzzleRackController(
            IBingoRoomLayoutView bingoRoomLayoutView,
            BingoEventAggregator eventAggregator,
            ICollectionMechanicsViewFactory collectionMechanicsViewFactory,
            ICollectionMechanicsInfoProvider infoProvider,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IBingoSession bingoSession,
            ICollectionPuzzlePanelBuilder collectionPuzzlePanelBuilder,
            ICollectionsEventProducer collectionsEventProducer,
            IExperienceEventProducer experienceEventProducer,
            ICitiesCompletedEventProducer citiesCompletedEventProducer,
            IOpenUserInventoryCommand openUserInventoryCommand,
            ICreateControllerCommand createControllerCommand)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _eventAggregator = eventAggregator;
            _collectionMechanicsViewFactory = collectionMechanicsViewFactory;
            _infoProvider = infoProvider;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _bingoSession = bingoSession;
            _collectionPuzzlePanelBuilder = collectionPuzzlePanelBuilder;
            _collectionsEventProducer = collectionsEventProducer;
            _experienceEventProducer = experienceEventProducer;
            _citiesCompletedEventProducer = citiesCompletedEventProducer;
            _openUserInventoryCommand = openUserInventoryCommand;
            _createControllerCommand = createControllerCommand;
        }

        public override bool HasFastInitialization => true;
        protected override void OnInitialize() { }

        /// <summary>
        /// The whole view setup is awaited before any subscription, so handlers never run against a
        /// view without rewards or a panel.
        /// </summary>
        protected override async void OnStart()
        {
            await ShowPuzzleRackViewAsync();

            // Both checks are needed: the view can already be assigned when the controller died
            // during the rewards or panel awaits, and in that case nothing is subscribed.
            if (IsPuzzleRackViewActive && IsControllerAlive == true)
            {
                _puzzleRackView.ButtonClicked += OnCardsBtnClick;
                _eventAggregator.Room.OnShowBallsRack.Subscribe(OnShowBallsRack);
                _experienceEventProducer.LevelChanged += OnLevelChanged;
                _citiesCompletedEventProducer.OnTierCompleted += OnTierCompleted;
                // Initial visibility comes from the server setting, before collection updates
                // start arriving.
                SetStartState();
                _collectionsEventProducer.Added += OnCollectionItemAdded;
            }
        }

        protected override void OnStop() 
        {
            // The panel is checked on its own because it can be null while the view exists, for
            // example when the controller stopped during panel building.
            if(_collectionPanel != null) 
            {
                _collectionPanel.PuzzlePieceClicked -= OnPuzzleClicked;
                _collectionPanel.OnCityTierChanged -= OnCityTierChanged;
                _collectionPanel.Dispose();
            }

            // Removing the view and nulling the field makes IsPuzzleRackViewActive false, so later
            // checks treat the rack as gone.
            if (IsPuzzleRackViewActive)
            {
                _collectionsEventProducer.Added -= OnCollectionItemAdded;
                _experienceEventProducer.LevelChanged -= OnLevelChanged;
                _puzzleRackView.ButtonClicked -= OnCardsBtnClick;
                _puzzleRackView.RemoveFromParentSafe();
                _puzzleRackView = null;
                _eventAggregator.Room.OnShowBallsRack.Unsubscribe(OnShowBallsRack);
                _citiesCompletedEventProducer.OnTierCompleted -= OnTierCompleted;
            }
        }

        protected override void OnDispose() { }

        /// <summary>
        /// Collection items can arrive before the panel is built; they are skipped until then.
        /// </summary>
        private async void OnCollectionItemAdded(CollectionItem item)
        {
            if (_collectionPanel == null)
                return;

            await _collectionPanel.UpdatePuzzleItemAsync(item);
        }
        
        /// <summary>
        /// Rewards are re-resolved for the tier the panel currently has open, not the city's
        /// current tier, so the component keeps matching what the player is viewing.
        /// </summary>
        private async void OnLevelChanged(LevelInfoModel levelInfo)
        {
            var tierNumber = _collectionPanel.GetOpenedTierNumber();
            await SetRewardsAsync(tierNumber);
        }
        
        /// <summary>
        /// Events for other cities are ignored. Example: the panel shows tier 2 and tier 3
        /// completes, so the panel switches to tier 3. If the panel already shows tier 3, it is
        /// refreshed only when that tier is in the recomplete state.
        /// </summary>
        private async void OnTierCompleted(int cityId, ITier currentTier)
        {
            if (_bingoSession.City.Id == cityId)
            {
                if (_collectionPanel.GetOpenedTierNumber() != currentTier.Number)
                {
                    _collectionPanel.SwitchToTier(currentTier.Number);
                }
                else
                {
                    await TryRefreshPanelForRecompleteStateAsync(currentTier);
                }
            }
        }
        
        /// <summary>
        /// Opens the user inventory on the collection items tab for this city, positioned at the
        /// clicked tier.
        /// </summary>
        private async void OnPuzzleClicked(int tierNumber, int puzzleNumber)
        {
            await _openUserInventoryCommand.ExecuteAsync(this, InventoryTab.CollectionItems, _bingoSession.City.Id, ViewContext, false, tierNumber);
        }
        
        /// <summary>
        /// The panel refresh and the rewards update run concurrently and are awaited together; a
        /// tier not in the recomplete state changes nothing.
        /// </summary>
        private async Task TryRefreshPanelForRecompleteStateAsync(ITier currentTier)
        {
            if (currentTier.IsInRecompleteState())
            {
                await Task.WhenAll(
                    _collectionPanel.RefreshPanelAsync(),
                    SetRewardsAsync(currentTier.Number)
                );
            }
        }
        
        /// <summary>
        /// Every await here can outlive the controller, so liveness is re-checked after each one
        /// before touching shared state.
        /// </summary>
        private async Task ShowPuzzleRackViewAsync()
        {
            IOperationResult<IPuzzleRackView> viewResult = await _collectionMechanicsViewFactory.CreatePuzzleRackViewAsync(StopToken);

            // On cancellation or a dead controller, a view that did finish loading is disposed
            // instead of being kept.
            if (viewResult.IsCancelled || IsControllerDead)
            {
                viewResult.DisposeIfCompleted();
                return;
            }

            // Assigned before the rewards step because SetRewardsAsync reads the view's
            // RewardsComponent.
            _puzzleRackView = viewResult.Result;

            // The first rewards shown are those of the session's current tier.
            await SetRewardsAsync(_bingoSession.TiersInfo.GetCurrentTier().Number);

            if (IsControllerDead)
            {
                return;
            }

            _collectionPanel = await CreatePuzzlePanelAsync();

            if (IsControllerDead)
            {
                return;
            }

            // Handlers are attached and the view is added to the layout last, so the rack appears
            // only once it is populated.
            CreateCollectionPassIndicationController();
            _collectionPanel.PuzzlePieceClicked += OnPuzzleClicked;
            _collectionPanel.OnCityTierChanged += OnCityTierChanged;
            _bingoRoomLayoutView.GetNode<ContainerNode>("history_rack").AddChild(_puzzleRackView);
        }

        /// <summary>
        /// Raised by the panel when the player changes tier; the rewards component follows that
        /// tier.
        /// </summary>
        private async void OnCityTierChanged(int tierNumber)
        {
            await SetRewardsAsync(tierNumber);
        }

        /// <summary>
        /// Requires _puzzleRackView to be set. It returns the command's task so callers can await
        /// or combine it, and StopToken cancels it when the controller stops.
        /// </summary>
        private Task SetRewardsAsync(int tierNumber)
        {
            var rewards = GetRewardsForTier(tierNumber);
            
            return
                _setupRewardsComponentCommand.ExecuteAsync(_puzzleRackView.RewardsComponent, rewards, StopToken);
        }

        /// <summary>
        /// Maps the tier to its achievement id and takes the first summary entry with that id.
        /// Example: if tier 2 has achievement id 501, the rewards of the entry with AchievementId
        /// 501 are returned. With no matching entry, the result is an empty array rather than null.
        /// </summary>
        private RewardModel[] GetRewardsForTier(int tierNumber)
        {
            var tier = _bingoSession.TiersInfo.GetTier(tierNumber);
            var tierAchievementId = tier.GetAchievementId();
            CollectionMechanicsTierRewardsModel tierModel = _infoProvider.SummaryModel.Rewards
                .FirstOrDefault(x => x.AchievementId == tierAchievementId);

            if (tierModel != null)
            {
                return tierModel.Rewards;
            }

            return new RewardModel[] { };
        }
        
        /// <summary>
        /// Builds the panel for the session city into the view's three placeholders: a small-scale
        /// puzzle that shows hard-to-get items, a full slider and a counter.
        /// </summary>
        private Task<ICollectionPuzzlePanel> CreatePuzzlePanelAsync()
        {
            PuzzleContainerParameters puzzleContainerParameters = new PuzzleContainerParameters
            {
                PuzzleContainer = _puzzleRackView.PuzzlePlaceholder,
                Scale = PuzzleScaleType.Small,
                ShowHardToGetItemsOnPuzzle = true
            };
            
            return _collectionPuzzlePanelBuilder
                .WithPuzzle(puzzleContainerParameters)
                .WithSlider(
                    _puzzleRackView.SliderPlaceholder,
                    true,
                    CollectionPuzzleSliderType.Full)
                .WithCounter(_puzzleRackView.CounterPlaceholder)
                .BuildAsync(_bingoSession.City.Id, StopToken);
        }
        
        /// <summary>
        /// The cards button raises the room's show-cards-rack event and makes the puzzle rack
        /// visible.
        /// </summary>
        private void OnCardsBtnClick()
        {
            _eventAggregator.Room.OnShowCardsRack.Raise();
            _puzzleRackView.Show();
        }

        /// <summary>
        /// Showing the balls rack hides the puzzle rack; the two share the room area.
        /// </summary>
        private void OnShowBallsRack()
        {
            _puzzleRackView.Hide();
        }

        /// <summary>
        /// The converter turns missing server settings into false, so in that case the rack starts
        /// hidden.
        /// </summary>
        private void SetStartState()
        {
            if (_infoProvider.InfoModel.Settings.IsCollectionRackShowed)
            {
                _puzzleRackView.Show();
            }
            else
            {
                _puzzleRackView.Hide();
            }
        }

        /// <summary>
        /// The rack view doubles as the indication view for a child controller that is owned by
        /// this one.
        /// </summary>
        private void CreateCollectionPassIndicationController()
        {
            var parameters = new CollectionPassIndicationController.Parameters(_puzzleRackView);
            
            _createControllerCommand.CreateAndAddController<CollectionPassIndicationController,
                CollectionPassIndicationController.Parameters>(
                parent: this,
                parameters: parameters);
        }
    }
}
