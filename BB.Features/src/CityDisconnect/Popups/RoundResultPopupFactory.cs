/*
 * Builds and fills the two popups shown after a disconnected round: a refund popup and a
 * last-round results popup. Each public method asks the popup command to create the popup. It
 * stops early if that creation was cancelled, then sets the texts, the header visibility and a
 * city postcard path before attaching collection views. City data is fetched through the injected
 * facade factory by city id, again in each helper that needs it. The refund popup gets a puzzle
 * panel for puzzle cities and a card table otherwise. The results popup gets reward rows, room
 * points, XP progress and always a card table.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.RoundResults;
using BB.Features.RoundResults.View.Components;
using BB.Features.CityDisconnect.Popups.View;
using BB.MonosyneExt;
using BB.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core;
using Monosyne;

namespace BB.Features.CityDisconnect.Popups
{
    /// <summary>
    /// Holds no mutable state of its own; every field is set once in the constructor, so one
    /// instance can build any number of popups.
    /// </summary>
    public class RoundResultPopupFactory : IRoundResultPopupFactory
    {
        /// <summary>
        /// Refund texts; the sub-header is chosen from the refund mode by
        /// GetRefundSubHeaderMessage, and the footer is shown only when the parameters ask for it.
        /// </summary>
        private const string RefundTitle = "Round Refund!";
        private const string RefundSubHeaderDefault = "Here is a refund for your Round:";
        private const string RefundSubHeaderWithCollections = "Here is a refund for your Round + collection items you've won:";
        private const string RefundFooter = "*Used power-ups already refunded to your account";

        private const string LastRoundResultTitle = "Last Round Results";
        private const string LastRoundResultTitleSubHeader = "Collect your rewards from the last round:";

        /// <summary>
        /// Header text shared by both popups; whether it is visible comes from NeedDisconnectHeader
        /// in the parameters.
        /// </summary>
        private const string HeaderDisconnectDefault = "We are sorry you experienced an issue while playing.";

        private readonly IShowPopupCommand _showPopupCommand;
        /// <summary>
        /// Maps a city id to its facade; one popup build can call it several times for the same id
        /// (postcard, collection type, size and table).
        /// </summary>
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly ICollectionTableComponentFactory _collectionTableComponentFactory;
        private readonly GameSession _gameSession;
        private readonly IUiFactory _uiFactory;
        private readonly ILevelProgressComponentFactory _levelProgressFactory;
        private readonly ICollectionPuzzlePanelBuilder _collectionPuzzlePanelBuilder;

        public RoundResultPopupFactory(IShowPopupCommand showPopupCommand, 
            Func<int, ICityFacade> cityFacadeFactory,
            ICollectionTableComponentFactory collectionTableComponentFactory, 
            GameSession gameSession,
            IUiFactory uiFactory,
            ILevelProgressComponentFactory levelProgressFactory,
            ICollectionPuzzlePanelBuilder collectionPuzzlePanelBuilder)
        {
            _showPopupCommand = showPopupCommand;
            _cityFacadeFactory = cityFacadeFactory;
            _collectionTableComponentFactory = collectionTableComponentFactory;
            _gameSession = gameSession;
            _uiFactory = uiFactory;
            _levelProgressFactory = levelProgressFactory;
            _collectionPuzzlePanelBuilder = collectionPuzzlePanelBuilder;
        }

        /// <summary>
        /// Returns the same operation result it got from the popup command, with its popup filled
        /// in, unless creation was cancelled or cancellation came during the puzzle setup.
        /// </summary>
        public async Task<OperationResult<IRoundRefundPopup>> CreateRefundPopupAsync(RoundRefundParameters parameters, IViewContext viewContext, System.Threading.CancellationToken cancellationToken)
        {
            // A cancelled creation is returned as it is, before any field of the popup is touched.
            var resultOperation = await _showPopupCommand.CreatePopupAsync<IRoundRefundPopup, Unit>(viewContext, cancellationToken);
            if (resultOperation.IsCancelled)
            {
                return resultOperation;
            }
            var popup = resultOperation.Result;

            // Mode is tested as a set of flags below, so its Collections bit alone decides whether
            // collection items are added.
            popup.PopupMode = parameters.Mode;
            popup.CreditsSum = parameters.CreditsSum;

            popup.Title = RefundTitle;
            popup.HeaderText = HeaderDisconnectDefault;
            // Throws for Undefined or an unlisted combination, so a refund must contain credits, a
            // round or collections.
            popup.SubHeaderText = GetRefundSubHeaderMessage(parameters.Mode);
            popup.FooterText = RefundFooter;
            popup.HeaderVisibility = parameters.NeedDisconnectHeader;
            popup.FooterVisibility = parameters.NeedFooter;
            // May be null when the city is not available.
            popup.PostcardPath = ConfigurePostcard(parameters.CityId);

            // Collection items are shown as puzzle pieces only for puzzle cities, and as cards for
            // all others.
            if (parameters.Mode.HasFlag(RoundRefundPopupMode.Collections))
            {
                var cityFacade = _cityFacadeFactory.Invoke(parameters.CityId);
                if (cityFacade.City.CollectionType == CollectionType.Puzzle)
                {
                    await SetupPopupForCollectionPuzzleAsync(popup, parameters, cityFacade, cancellationToken);
                    // On cancel the caller gets an empty result instead of a half-built popup.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return new OperationResult<IRoundRefundPopup>();
                    }
                }
                else
                {
                    SetupPopupForCollectionCards(popup, parameters);
                }
            }

            return resultOperation;
        }

        /// <summary>
        /// Fills the results popup in a fixed order: texts and postcard, the four reward rows, room
        /// points, XP progress, then the card table of won items.
        /// </summary>
        public async Task<OperationResult<ILastRoundResultsPopup>> CreateLastRoundResultsPopupAsync(LastRoundResultsParameters parameters, IViewContext viewContext, System.Threading.CancellationToken cancellationToken)
        {
            var resultOperation = await _showPopupCommand.CreatePopupAsync<ILastRoundResultsPopup, Unit>(viewContext, cancellationToken);
            if (resultOperation.IsCancelled)
                return resultOperation;

            var popup = resultOperation.Result;
            popup.Title = LastRoundResultTitle;
            popup.HeaderText = HeaderDisconnectDefault;
            popup.SubHeaderText = LastRoundResultTitleSubHeader;
            popup.PostcardPath = ConfigurePostcard(parameters.CityId);
            popup.HeaderVisibility = parameters.NeedDisconnectHeader;

            // The rows are added as a list before any of them is given values; only the
            // room-points row is set up here.
            var rewardComponents = CreateRewardComponents();
            popup.AddRewardComponents(rewardComponents);

            // Works only because CreateRewardComponents has already added the room-points
            // component to the popup.
            SetupRoomPointsComponent(popup.GetComponent<IRoomPointsViewComponent>(), parameters.CityId);

            // Level and experience are read from the session at build time, so the bar shows the
            // user's progress as it stands when the popup is built.
            var userProgressComponent = CreateUserProgressComponent();
            popup.AddXpComponent(userProgressComponent);

            // Always uses cards here, even for puzzle cities, unlike the refund popup.
            SetupPopupForCollectionCards(popup, parameters);

            return resultOperation;
        }

        /// <summary>
        /// Looks up the city facade on each call and gives the small postcard path only for
        /// available cities.
        /// </summary>
        private string ConfigurePostcard(int cityId)
        {
            var cityFacade = _cityFacadeFactory.Invoke(cityId);
            // A city that is not available gets no postcard; the path is null.
            if (!cityFacade.City.IsAvailable)
            {
                return null;
            }

            return cityFacade.SmallPostcardAssetPath;
        }

        /// <summary>
        /// Picks the sub-header from the exact mode value: FreeRound or CreditsAndFreeround give
        /// the default line, while any listed mode with collections, such as
        /// FreeroundAndCollections, gives the line about won collection items.
        /// </summary>
        private string GetRefundSubHeaderMessage(RoundRefundPopupMode mode)
        {
            switch (mode)
            {
                case RoundRefundPopupMode.Credits:
                case RoundRefundPopupMode.FreeRound:
                case RoundRefundPopupMode.CreditsAndFreeround:
                    return RefundSubHeaderDefault;
                case RoundRefundPopupMode.CreditsAndCollections:
                case RoundRefundPopupMode.FreeroundAndCollections:
                case RoundRefundPopupMode.CreditsAndFreeroundAndCollections:
                case RoundRefundPopupMode.Collections:
                    return RefundSubHeaderWithCollections;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, "Not supported");
            }
        }

        /// <summary>
        /// Each row is created through the UI factory with the same true argument, and the list is
        /// sized for exactly these four rows.
        /// </summary>
        private List<IRewardRoundResultViewComponent> CreateRewardComponents()
        {
            // Order here fixes the display order of the reward rows.
            return new List<IRewardRoundResultViewComponent>(4)
            {
                _uiFactory.Create<IRoomPointsViewComponent>(true),
                _uiFactory.Create<ICoinsRoundResultViewComponent>(true),
                _uiFactory.Create<ICreditsRoundResultViewComponent>(true),
                _uiFactory.Create<IPowerUpRoundResultViewComponent>(true)
            };
        }

        /// <summary>
        /// Builds the XP row from the user's current level and experience via the level-progress
        /// factory.
        /// </summary>
        private IRewardRoundResultViewComponent CreateUserProgressComponent()
        {
            var userLevel = _gameSession.UserInventory.LevelInfo.Level;
            var userXp = _gameSession.UserInventory.Experience;
            return _levelProgressFactory.Create(userLevel, userXp);
        }

        /// <summary>
        /// The table is built from the city's collection, the session's items by id and the city's
        /// current tier, and sized to the placeholder the popup reports.
        /// </summary>
        private ICollectionsTableRoundResultViewComponent CreateCollectionComponent(int cityId, Size collectionPlaceholderSize)
        {
            var cityFacade = _cityFacadeFactory.Invoke(cityId);
            return _collectionTableComponentFactory.Create(cityFacade.Collection,
                _gameSession.CollectionItemsById, cityFacade.TiersInfo.GetCurrentTier(), collectionPlaceholderSize);
        }

        /// <summary>
        /// Shows the user's points in the city and the points needed for its next level, taken from
        /// the session's city levels.
        /// </summary>
        private void SetupRoomPointsComponent(IRoomPointsViewComponent component, int cityId)
        {
            // If the city is missing, the default progress is used for points and points-to-level.
            _gameSession.CityLevels.TryGetValue(cityId, out var progress);
            component.SetProgress(progress.Points, progress.PointsToLevel);
        }

        /// <summary>
        /// Marks each reward in the given array on the table; the table itself decides how an item
        /// id and amount are displayed.
        /// </summary>
        private static void MarkWonCollectionItems(ICollectionsTableRoundResultViewComponent collectionComponent, RewardModel[] collections)
        {
            // Each won reward marks its item with its amount.
            collections.ForEach(r => collectionComponent.MarkWonItem(r.ItemId, r.Amount));
        }

        /// <summary>
        /// Reads the collection size from the city facade; it picks both the placeholder size and
        /// whether the tier switcher shows.
        /// </summary>
        private CollectionSize GetCollectionSize(int cityId)
        {
            var cityFacade = _cityFacadeFactory.Invoke(cityId);
            return cityFacade.Collection.Size;
        }

        /// <summary>
        /// Shows the tier switcher, builds a puzzle panel for the city's current tier inside the
        /// popup, then reveals and highlights each won piece.
        /// </summary>
        private async Task SetupPopupForCollectionPuzzleAsync(IRoundRefundPopup popup, RoundRefundParameters parameters, ICityFacade cityFacade, System.Threading.CancellationToken cancellationToken)
        {
            popup.ShowTiersSwitcherHolder();
            // The placeholder is sized by the current tier's total pieces; a tier of 12 pieces
            // asks the popup for a 12-piece placeholder.
            var totalPiecesCount = cityFacade.TiersInfo.GetCurrentTier().GetCollectionProgress().TotalCount;
            var puzzleContainerParams = new PuzzleContainerParameters
            {
                PuzzleContainer = popup.GetCollectionPuzzlePlaceholder(totalPiecesCount),
                ShowAmountOnPuzzle = true,
                ShowHardToGetItemsOnPuzzle = true,
                Scale = PuzzleScaleType.VerticalScaling
            }; 

            // The slider goes into the popup's switcher holder, so ShowTiersSwitcherHolder above
            // must run before the panel is built.
            var puzzlePanel = await _collectionPuzzlePanelBuilder
                .WithPuzzle(puzzleContainerParams)
                .WithSlider(popup.CollectionPuzzleSwitcherHolder, false, CollectionPuzzleSliderType.Small)
                .BuildAsync(cityFacade.City.Id, cancellationToken);

            // The built panel is disposed on cancel so it does not leak when the popup is dropped.
            if (cancellationToken.IsCancellationRequested)
            {
                puzzlePanel.DisposeIfNotNull();
                return;
            }

            parameters.Collections.ForEach(c =>
            {
                // The piece reveal is started but not awaited, so the highlight is applied right
                // away and all pieces animate together.
                puzzlePanel.ShowPuzzlePieceByCollectionIdAsync(c.ItemId, c.Amount);
                puzzlePanel.ShowPieceHighlightByCollectionId(c.ItemId);
            });
        }

        /// <summary>
        /// Shared by both popups through their common base types, so it uses only members the
        /// refund and results popups both have.
        /// </summary>
        private void SetupPopupForCollectionCards(IRoundResultPopupBase popup, RoundResultParametersBase parameters)
        {
            // The size is read once and passed both to the placeholder request and to
            // AddCollectionComponent, so the two stay in step.
            var collectionSize = GetCollectionSize(parameters.CityId);

            // Only SmallByTier collections show the tier switcher.
            if (collectionSize == CollectionSize.SmallByTier)
            {
                popup.ShowTiersSwitcherHolder();
            }
            else
            {
                popup.HideTiersSwitcherHolder();
            }

            // The placeholder size depends on the collection size, so the table is sized for this
            // city's collection layout.
            var collectionComponent = CreateCollectionComponent(parameters.CityId, popup.GetCollectionPlaceholderSize(collectionSize));
            popup.AddCollectionComponent(collectionComponent, collectionSize);

            // Won items are marked only after the table has been added to the popup.
            MarkWonCollectionItems(collectionComponent, parameters.Collections);
        }
    }
}
