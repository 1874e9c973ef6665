/*
 * Drives a popup that spins a five-sector reward wheel, then shows the winning reward, its coin
 * price and the collection duplicates it costs. A caller passes a Parameters object to SetData
 * before the popup is shown. SetData records the winner's sector index, fills each sector's icon
 * and label, and builds the winner view, the price, the buttons, the background colour and the
 * cost item views. OnShowed then lays the cost items into a grid, awaits RotateAsync and, unless
 * the popup was closed meanwhile, plays the root "hide" state. The get-it button raises Accept,
 * while keep and skip close the popup with Decline or Skip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using BB.Features.Rewards;
using BB.Features.Rewards.UIControls.GridLayout;
using BB.Features.Utils;
using BB.Features.Utils.Wheel;
using BB.Features.WheelOfOffers.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Assets;
using Monosyne.Components;
using Monosyne.Layouts.Segments;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;
using XLog;

namespace BB.Features.WheelOfOffers.Views
{
    /// <summary>
    /// Node fields below are resolved by id in InitializeComponents and driven by state-machine
    /// events in the States region.
    /// </summary>
    [SceneResource("builtin/features/woo", "wheel_scene.object")]
    public class WheelSceneView : Popup<WheelOfOffersResult>, IWheelSceneView
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("WheelSceneView", null);

        /// <summary>
        /// One entry per wheel sector, where index i pairs sector i's icon placeholder with its
        /// name text; SetWheelData indexes it by reward position, so the wheel holds at most five
        /// rewards.
        /// </summary>
        private readonly WheelSector[] _sectorDescr;
        private readonly IWheelOfOffersRewardsViewFactory _rewardViewFactory;
        private readonly WheelOfOffersRewardStringProvider _rewardStringProvider;
        private readonly IUiFactory _uiFactory;
        private readonly ICollectionItemViewFactory _collectionItemViewFactory;

        /// <summary>
        /// Hides the base member of the same name. Starting with an empty handler lets the get-it
        /// click invoke it without a null check; raising it does not close the popup, so the
        /// subscriber decides what follows.
        /// </summary>
        public new event Action Accept = () => { };

        /// <summary>
        /// Kept from SetData because ConstructGrid reads CityCollectionItems later, when the popup
        /// is shown.
        /// </summary>
        private Parameters _params;
        /// <summary>
        /// Sector the wheel stops on; -1 when Array.FindIndex finds no sector matching the winner.
        /// </summary>
        private int _winnerSectorIndex;
        /// <summary>
        /// Reward view and its collection frame for every collection-type cost entry, built in
        /// SetData and turned into grid cells in FillDuplicatesLayout.
        /// </summary>
        private List<Tuple<IContentView, ICollectionItemTemplateView>> _collectionData;
        private IGridLayoutControl _grid;

        private ContainerNode _sectors_container;
        private ControlNode _rotation_sound;
        private ControlNode _skip_btn_states;
        private ControlNode _bg_color;
        private ContainerNode _info_bg_cont;
        private ButtonNode _get_it_btn;
        private ButtonNode _keep_btn;
        private ControlNode _label;
        private ContainerNode _text_and_dots;
        private ControlNode _reward;
        private MultilineBitmapTextNode _description_txt;
        private ContainerNode _template;
        private ColorCorrectionNode _icon_placeholder_big;
        private ColorCorrectionNode _icon_placeholder;
        private ControlNode _new_label;
        private ContainerNode _coins_placeholder;
        private BitmapTextNode _your_coins;
        private ContainerNode _sector0;
        private ContainerNode _sector1;
        private ContainerNode _sector2;
        private ContainerNode _sector3;
        private ContainerNode _sector4;
        private ButtonNode _skip_btn;
        private NinePatchNode _info_bg;
        private ContainerNode _items_container;
        private BitmapTextNode _btn_title;
        private BitmapTextNode _line1_txt;
        private RenderTargetNode _rt_progress;
        private BitmapTextNode _line2_txt;
        private BitmapTextNode _result;
        private SoundNode _get_it_btn_mc_sfxButtonSound;
        private SoundNode _keep_btn_mc_sfxButtonSound;
        private SoundNode _mc_sfxButtonSound;
        private ProgressBarNode _dots_progress;
        private ContainerNode _sector0_icon_placeholder;
        private ContainerNode _sector1_icon_placeholder;
        private ContainerNode _sector2_icon_placeholder;
        private ContainerNode _sector3_icon_placeholder;
        private ContainerNode _sector4_icon_placeholder;
        private MultilineBitmapTextNode _sector0_item_name;
        private MultilineBitmapTextNode _sector1_item_name;
        private MultilineBitmapTextNode _sector2_item_name;
        private MultilineBitmapTextNode _sector3_item_name;
        private MultilineBitmapTextNode _sector4_item_name;

        public WheelSceneView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager,
            IWheelOfOffersRewardsViewFactory rewardViewFactory, WheelOfOffersRewardStringProvider rewardStringProvider,
            IUiFactory uiFactory, ICollectionItemViewFactory collectionItemViewFactory,
            IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager)
        {
            // The array copies the placeholder and text references as they are at this moment, so
            // those fields must already be set when this runs; a later reassignment of the fields
            // would not reach _sectorDescr.
            _sectorDescr = new[]
            {
                new WheelSector() {IconPlaceholder = _sector0_icon_placeholder, Text = _sector0_item_name},
                new WheelSector() {IconPlaceholder = _sector1_icon_placeholder, Text = _sector1_item_name},
                new WheelSector() {IconPlaceholder = _sector2_icon_placeholder, Text = _sector2_item_name},
                new WheelSector() {IconPlaceholder = _sector3_icon_placeholder, Text = _sector3_item_name},
                new WheelSector() {IconPlaceholder = _sector4_icon_placeholder, Text = _sector4_item_name}
            };
            _rewardViewFactory = rewardViewFactory;
            _rewardStringProvider = rewardStringProvider;
            _uiFactory = uiFactory;
            _collectionItemViewFactory = collectionItemViewFactory;

            // Get-it only raises Accept, while keep and skip close the popup with their result
            // directly.
            _get_it_btn.Clicked += () => Accept();
            _keep_btn.Clicked += () => DoClose(WheelOfOffersResult.Decline);
            _skip_btn.Clicked += () => DoClose(WheelOfOffersResult.Skip);
            IgnoreBackButton();
            _get_it_btn.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        /// <summary>
        /// Lets other code put a balance display into the scene's coins placeholder.
        /// </summary>
        public ContainerNode BalancePlaceholder => _coins_placeholder;


        /// <summary>
        /// Input for SetData. Winner is located among WheelSectors by Type and ItemId,
        /// CityCollectionItems must hold an item with the ItemId of every collection entry in Cost,
        /// and its Count also feeds the grid widening in ConstructGrid.
        /// </summary>
        public class Parameters
        {
            internal RewardModel[] WheelSectors;
            internal RewardModel[] Cost;
            internal RewardModel Winner;
            internal bool ShowTierCompletedWarning;
            internal bool ForceAccept;
            internal bool IsSkipForbidden;
            internal ITier Tier;
            internal IReadOnlyList<CollectionItem> CityCollectionItems;
            internal CollectionType CityCollectionType;
            internal bool SupportsGiftCenter;
        }

        /// <summary>
        /// async void because the override cannot return a task, so exceptions after the first
        /// await never reach the caller. SetData must come first, since FillDuplicatesLayout reads
        /// the prepared collection views and parameters.
        /// </summary>
        protected override async void OnShowed()
        {
            base.OnShowed();
            FillDuplicatesLayout();
            // CloseToken is checked only after the spin and its trailing pause; closing with keep
            // or skip mid-spin skips the hide state.
            await RotateAsync(CloseToken);
            if (CloseToken.IsCancellationRequested)
            {
                return;
            }

            await HideAsync(CloseToken);
        }

        public void SetData(Parameters parameters)
        {
            _params = parameters;
            var rewards = parameters.WheelSectors;
            // First sector whose Type and ItemId equal the winner's; amounts are not compared.
            // With duplicate sectors the earliest wins, and with none the index is -1, so no
            // sector icon is replaced and the background is sent the state name sector-1.
            _winnerSectorIndex =
                Array.FindIndex(rewards,
                    p => p.Type == parameters.Winner.Type && p.ItemId == parameters.Winner.ItemId);
            // Wheel first, then popup contents; both take the same index.
            SetWheelData(rewards, parameters.Winner, _winnerSectorIndex);
            SetPopupData(parameters, _winnerSectorIndex);
        }

        /// <summary>
        /// Fills everything outside the wheel; the cost item views are only built here and are laid
        /// out later, in OnShowed.
        /// </summary>
        private void SetPopupData(Parameters parameters, int winnerIndex)
        {
            SetWinnerItemView(parameters.Winner, parameters.CityCollectionType);
            SetPriceInCoins(parameters.Cost);
            SetWheelDescription(parameters.ShowTierCompletedWarning, parameters.Tier);
            SetupKeepItemsButton(parameters.ForceAccept);
            SetupSkipButton(parameters.IsSkipForbidden);
            SetupSectorColor(winnerIndex);
            PrepareDuplicatesView(parameters.Cost, parameters.CityCollectionItems, parameters.SupportsGiftCenter,
                parameters.CityCollectionType);
        }

        /// <summary>
        /// Collection winners get a collection frame scaled to the big placeholder plus the "new"
        /// label; any other reward type is drawn unframed at the size of the small placeholder.
        /// </summary>
        private void SetWinnerItemView(RewardModel winner, CollectionType collectionType)
        {
            _description_txt.SetText(_rewardStringProvider.GetRewardName(winner));
            if (winner.Type == RewardType.Collection)
            {
                var frame = _collectionItemViewFactory.CreateCollectionItemTemplateView(collectionType);
                var placeholderSize = _icon_placeholder_big.BoundingRect.Size();
                // The reward view is created at the frame's content size, then the framed node is
                // fit into the big placeholder.
                var item = GetNodeWithFrame(_rewardViewFactory.Create(winner, frame.Content.BoundingRect.Size(), false),
                    frame,
                    placeholderSize);
                // Moves the node back by half the placeholder size; a 200 by 160 placeholder moves
                // it by (100, 80).
                item.TransformModel.Position -= placeholderSize.GetMidpoint();
                _icon_placeholder_big.AddChild(item);
                New_label_Show();
            }
            else
            {
                var controlView = _rewardViewFactory.Create(winner, _icon_placeholder.BoundingRect.Size(), false);
                _icon_placeholder.AddChild(controlView);
            }
        }

        private void SetPriceInCoins(IEnumerable<RewardModel> cost)
        {
            // Only Coins entries count: two entries of 1500 and 2500 give 4000, shown through
            // ToCommaSeparatedString. An empty cost or one without coins gives 0, and any total at
            // or below zero hides the reward block through its invisible event.
            var coins = cost
                .Where(p => p.Type == RewardType.Coins)
                .Sum(p => p.Amount);
            _result.SetText(coins.ToCommaSeparatedString());
            if (coins <= 0)
            {
                Reward_Invisible();
            }
        }

        private void SetWheelDescription(bool showTierWarning, ITier tier)
        {
            if (showTierWarning)
            {
                // Sets the line only when the warning is on; otherwise line1_txt keeps the scene's
                // own text. The tier name is lowercased to sit inside the sentence.
                _line1_txt.SetText($"Last chance to use {tier.Name.ToLowerInvariant()} tier duplicates!");
            }
        }

        /// <summary>
        /// Called with ForceAccept; removing the keep button takes away the only control that
        /// closes with Decline.
        /// </summary>
        private void SetupKeepItemsButton(bool hide)
        {
            if (hide)
            {
                _keep_btn.RemoveFromParent();
            }
        }

        /// <summary>
        /// Called with IsSkipForbidden, so true sends the default state and false the show state to
        /// the skip button holder.
        /// </summary>
        private void SetupSkipButton(bool hide)
        {
            if (hide)
            {
                Skip_btn_states_Default();
            }
            else
            {
                Skip_btn_states_Show();
            }
        }

        private void SetupSectorColor(int index)
        {
            // Index 2 yields state sector2, the same name the Bg_color_Sector2 event uses; ToState
            // targets a state by name, while the helpers below send events.
            _bg_color.ToState($"sector{index}");
        }

        private void PrepareDuplicatesView(IEnumerable<RewardModel> cost,
            IReadOnlyList<CollectionItem> cityCollectionItems, bool supportsGiftCenter, CollectionType cityCollectionType)
        {
            // Only collection entries become item views; coins are shown by SetPriceInCoins.
            var collectionItems =
                cost.Where(p => p.Type == RewardType.Collection)
                    .ToArray();
            _collectionData =
                PrepareCostCollectionViews(collectionItems, cityCollectionItems, supportsGiftCenter, cityCollectionType);
        }

        /// <summary>
        /// Builds a single-row grid. If the nodes fit the container as designed, the template size
        /// and a margin of 0.07 template widths are used unchanged; otherwise the container, the
        /// background and the item size are widened and rescaled so every node fits in one row.
        /// </summary>
        private IGridLayoutControl ConstructGrid(IReadOnlyCollection<AbstractNode> nodes)
        {
            var borderMarginCoef = 0.07f;
            var itemsContainerWidth = _items_container.BoundingRect.Width;
            var borderMargin = _template.BoundingRect.Width * borderMarginCoef;
            // Counts how many template-width items, each with its trailing margin, fit after one
            // leading margin: width 600 and template 100 give margin 7 and truncate(593 / 107) =
            // 5.
            var itemsInRowCount =
                (int)Math.Truncate((itemsContainerWidth - borderMargin) /
                                   (_template.BoundingRect.Width + borderMargin));
            var itemRect = _template.BoundingRect;
            var itemsContainerRect = _items_container.BoundingRect;
            var nodesCount = nodes.Count;
            GridTemplate gridTemplate;

            if (nodesCount > itemsInRowCount)
            {
                var gamePxlSize = _info_bg.Game.GetCurrentProjection();
                var itemsCount = _params.CityCollectionItems.Count;
                // Extra width granted per item beyond a full row, taken from the screen width left
                // within 98% of the projection. With projection 1000, container 600, 10 city items
                // and 5 per row this is (980 - 600) / 5 = 76.
                var oneItemMorePlaceWidth = (gamePxlSize.Width * 0.98f - itemsContainerWidth) / (itemsCount - itemsInRowCount);
                // With 7 nodes that is (7 - 5) * 76 = 152 more pixels, so the new width is 752.
                var morePlaceForLastItemsWidth = (nodesCount - itemsInRowCount) * oneItemMorePlaceWidth;
                var newItemsContainerWidth = itemsContainerWidth + morePlaceForLastItemsWidth;
                // Holds the new item width w: n items and n + 1 gaps of 0.07w fill the width
                // exactly, since n * w + (n + 1) * 0.07 * w = w * (1.07n + 0.07). For 752 and n =
                // 7 this is 752 / 7.56 ≈ 99.5, giving a margin of about 7.0 and a scale of about
                // 0.995 on a 100-wide template.
                var newBorderMargin = newItemsContainerWidth / (1.07f * nodesCount + borderMarginCoef);
                borderMargin = newBorderMargin * borderMarginCoef;
                var scale = newBorderMargin / itemRect.Width;
                itemRect = new Rectangle(itemRect.X, itemRect.Y,
                    (int)(itemRect.Width * scale), (int)(itemRect.Height * scale));

                itemsContainerRect = new Rectangle(itemsContainerRect.X, itemsContainerRect.Y,
                    (int)newItemsContainerWidth, itemsContainerRect.Height);
                // The container takes the wider rect and then a centre origin; Position is moved
                // by that same origin so the pivot change is offset.
                _items_container.BoundingRect = itemsContainerRect;
                _items_container.TransformModel.Origin = new Vector2D(_items_container.BoundingRect.Width >> 1,
                    _items_container.BoundingRect.Height >> 1);
                _items_container.TransformModel.Position += _items_container.TransformModel.Origin;
                // The background holder moves left by half the extra width (76 for 152) while its
                // nine-patch grows by the full amount, so it widens equally on both sides; the
                // label moves right by the same half.
                _info_bg_cont.TransformModel.Position -= new Vector2D((float) Math.Round(morePlaceForLastItemsWidth * 0.5f), 0);
                _info_bg.NinePatchRenderer.Size = new Size((int)newItemsContainerWidth, _info_bg.NinePatchRenderer.Size.Height);
                _label.TransformModel.Position += new Vector2D((float) Math.Round(morePlaceForLastItemsWidth * 0.5f), 0);
                // Share of the screen space beyond the original container width that the extra
                // width takes: 152 / (1000 - 600) = 0.38, fed to the dots progress bar.
                var dotsWidth = (float)morePlaceForLastItemsWidth / (gamePxlSize.Width - itemsContainerWidth);
                _dots_progress.Numeric.Value = dotsWidth;
            }

            // Uses the widened rects when the branch above ran and the original ones otherwise;
            // the margin applies on both axes.
            var grid = new GridLayoutControl(itemsContainerRect, itemRect,
                new Vector2D(borderMargin, borderMargin), SegmentAlignMode.Justified, _info_bg.Game);
            gridTemplate = new GridTemplate(nodesCount, nodesCount);
            grid.Fill(nodes, gridTemplate);
            return grid;
        }

        /// <summary>
        /// Runs on show. Each prepared view is framed and fit to the template cell size, then the
        /// grid goes into the items container and the label's show state plays. SetData must have
        /// run, because a null _collectionData would throw here.
        /// </summary>
        private void FillDuplicatesLayout()
        {
            var items = _collectionData
                .Select(p => GetNodeWithFrame(p.Item1, p.Item2, _template.BoundingRect.Size()))
                .ToArray();
            _grid = ConstructGrid(items);
            _items_container.AddChild(_grid);
            Label_Show();
        }

        /// <summary>
        /// Produces one (reward view, frame) pair per collection cost entry, in input order. Each
        /// frame is set to show the item and its amount and gets a view model from the city
        /// collection; the reward view is created at the frame's content size.
        /// </summary>
        private List<Tuple<IContentView, ICollectionItemTemplateView>> PrepareCostCollectionViews(
            IEnumerable<RewardModel> collections, IReadOnlyCollection<CollectionItem> cityCollectionItems,
            bool supportsGiftCenter, CollectionType cityCollectionType)
        {
            var itemsCollection = new List<Tuple<IContentView, ICollectionItemTemplateView>>();
            foreach (var item in collections)
            {
                // A fresh frame for each entry, so no frame is shared between grid cells.
                var frame = _collectionItemViewFactory.CreateCollectionItemTemplateView(cityCollectionType);
                frame.SetConfigOptions(CollectionItemViewOptions.CollectionItem | CollectionItemViewOptions.Amount);
                var itemModel = ConstructItemViewModel(cityCollectionItems, item, supportsGiftCenter, cityCollectionType);
                frame.SetData(itemModel);
                var placeholderSize = frame.Content.BoundingRect.Size();
                var itemView = _rewardViewFactory.Create(item, placeholderSize, true);
                itemsCollection.Add(new Tuple<IContentView, ICollectionItemTemplateView>(itemView, frame));
            }

            return itemsCollection;
        }

        /// <summary>
        /// Builds the frame's model from the city collection item whose Id equals the reward's
        /// ItemId. It keeps that item's descriptive fields but takes Amount from the reward and
        /// uses fixed values for the flags and the gift type.
        /// </summary>
        private static CollectionItemViewModel ConstructItemViewModel(
            IReadOnlyCollection<CollectionItem> cityCollectionItems, RewardModel item, bool supportsGiftCenter,
            CollectionType cityCollectionType)
        {
            try
            {
                // First throws InvalidOperationException when no city item matches, which the
                // catch below reports.
                var cityItem = cityCollectionItems.First(p => p.Id == item.ItemId);
                var model = new CollectionItem(
                    cityItem.Id, cityItem.Name, cityItem.Description, cityItem.Number,
                    cityItem.Cost, cityItem.CityTier, false,
                    true, true, CollectionGiftType.AlwaysGiftable, cityItem.IsShadow, cityItem.IsChest,
                    cityItem.SlotsGameType, item.Amount, cityItem.CollectionNumber);
                // SupportsGiftCenter is set on the view model, not on the copied item.
                return new CollectionItemViewModel(model, cityCollectionType) {SupportsGiftCenter = supportsGiftCenter};
            }
            catch (InvalidOperationException)
            {
                // Lists every city item as #Id(Amount), such as "#12(3), #15(1)", for the log; the
                // bare throw then rethrows the original exception with its stack trace to the
                // SetData caller.
                var cityCollectionItemsString = cityCollectionItems
                    .Select(p => $"#{p.Id}({p.Amount})")
                    .Aggregate((i, j) => i + ", " + j);
                Log.Error($"Collection item #{item.Id} not found in collection [{cityCollectionItemsString}].", null);
                throw;
            }
        }

        /// <summary>
        /// Wraps a reward view in its collection frame as one node. The frame's views move into a
        /// new container sized to the frame content, which is then scaled to fit sizeToFit on both
        /// axes, and the item content is shrunk to 0.63 inside the frame. Item and frame are
        /// registered as owned by the returned container.
        /// </summary>
        private static AbstractNode GetNodeWithFrame(IContentView item, ICollectionItemTemplateView frame,
            Size sizeToFit)
        {
            frame.SetCollectionItem(item);
            var collectionItemView = new ContainerNode(frame.Content.Game);
            foreach (var child in frame.Views)
            {
                collectionItemView.AddChild(child as AbstractNode);
            }

            collectionItemView.BoundingRect = frame.Content.BoundingRect;
            collectionItemView.Scale(sizeToFit, StretchMode.Fit, StretchDirection.Both);
            item.Content.Scale(new Vector2D(0.63f, 0.63f));
            collectionItemView.AddOwnership(item);
            collectionItemView.AddOwnership(frame);
            return collectionItemView;
        }

        #region States

        /// <summary>
        /// Each node state below has a pair of helpers: the plain one sends the event to the node's
        /// state machine and returns, and the _Async one returns the task from SendEventAsync for
        /// callers that await the transition.
        /// </summary>
        private void Rotation_sound_Off()
        {
            _rotation_sound.StateMachine.SendEvent("off");
        }

        private Task Rotation_sound_Off_Async()
        {
            return SendEventAsync(_rotation_sound, "off");
        }

        private void Rotation_sound_On()
        {
            _rotation_sound.StateMachine.SendEvent("on");
        }

        private Task Rotation_sound_On_Async()
        {
            return SendEventAsync(_rotation_sound, "on");
        }

        private void Skip_btn_states_Default()
        {
            _skip_btn_states.StateMachine.SendEvent("default");
        }

        private Task Skip_btn_states_Default_Async()
        {
            return SendEventAsync(_skip_btn_states, "default");
        }

        private void Skip_btn_states_Show()
        {
            _skip_btn_states.StateMachine.SendEvent("show");
        }

        private Task Skip_btn_states_Show_Async()
        {
            return SendEventAsync(_skip_btn_states, "show");
        }

        private void Skip_btn_Up()
        {
            _skip_btn.StateMachine.SendEvent("up");
        }

        private Task Skip_btn_Up_Async()
        {
            return SendEventAsync(_skip_btn, "up");
        }

        private void Bg_color_Sector0()
        {
            _bg_color.StateMachine.SendEvent("sector0");
        }

        private Task Bg_color_Sector0_Async()
        {
            return SendEventAsync(_bg_color, "sector0");
        }

        private void Bg_color_Sector1()
        {
            _bg_color.StateMachine.SendEvent("sector1");
        }

        private Task Bg_color_Sector1_Async()
        {
            return SendEventAsync(_bg_color, "sector1");
        }

        private void Bg_color_Sector2()
        {
            _bg_color.StateMachine.SendEvent("sector2");
        }

        private Task Bg_color_Sector2_Async()
        {
            return SendEventAsync(_bg_color, "sector2");
        }

        private void Bg_color_Sector3()
        {
            _bg_color.StateMachine.SendEvent("sector3");
        }

        private Task Bg_color_Sector3_Async()
        {
            return SendEventAsync(_bg_color, "sector3");
        }

        private void Bg_color_Sector4()
        {
            _bg_color.StateMachine.SendEvent("sector4");
        }

        private Task Bg_color_Sector4_Async()
        {
            return SendEventAsync(_bg_color, "sector4");
        }

        private void Get_it_btn_Up()
        {
            _get_it_btn.StateMachine.SendEvent("up");
        }

        private Task Get_it_btn_Up_Async()
        {
            return SendEventAsync(_get_it_btn, "up");
        }

        private void Keep_btn_Up()
        {
            _keep_btn.StateMachine.SendEvent("up");
        }

        private Task Keep_btn_Up_Async()
        {
            return SendEventAsync(_keep_btn, "up");
        }

        private void Label_Default()
        {
            _label.StateMachine.SendEvent("default");
        }

        private Task Label_Default_Async()
        {
            return SendEventAsync(_label, "default");
        }

        private void Label_Show()
        {
            _label.StateMachine.SendEvent("show");
        }

        private Task Label_Show_Async()
        {
            return SendEventAsync(_label, "show");
        }

        private void Reward_Visible()
        {
            _reward.StateMachine.SendEvent("visible");
        }

        private Task Reward_Visible_Async()
        {
            return SendEventAsync(_reward, "visible");
        }

        private void Reward_Invisible()
        {
            _reward.StateMachine.SendEvent("invisible");
        }

        private Task Reward_Invisible_Async()
        {
            return SendEventAsync(_reward, "invisible");
        }

        private void New_label_Default()
        {
            _new_label.StateMachine.SendEvent("default");
        }

        private Task New_label_Default_Async()
        {
            return SendEventAsync(_new_label, "default");
        }

        private void New_label_Show()
        {
            _new_label.StateMachine.SendEvent("show");
        }

        private Task New_label_Show_Async()
        {
            return SendEventAsync(_new_label, "show");
        }

        #endregion /*States*/
        #region ComponentInitializers

        /// <summary>
        /// Resolves every node field by id. Children are looked up inside their parent rather than
        /// the root because ids such as icon_placeholder, item_name and mc_sfxButtonSound repeat
        /// under several parents, so each parent must be resolved before its children, as this
        /// order keeps. The base implementation runs last.
        /// </summary>
        protected override void InitializeComponents()
        {
            _sectors_container = _rootNode.FindById<ContainerNode>("sectors_container");
            _rotation_sound = _rootNode.FindById<ControlNode>("rotation_sound");
            _skip_btn_states = _rootNode.FindById<ControlNode>("skip_btn_states");
            _bg_color = _rootNode.FindById<ControlNode>("bg_color");
            _info_bg_cont = _rootNode.FindById<ContainerNode>("info_bg_cont");
            _get_it_btn = _rootNode.FindById<ButtonNode>("get_it_btn");
            _keep_btn = _rootNode.FindById<ButtonNode>("keep_btn");
            _label = _rootNode.FindById<ControlNode>("label");
            _text_and_dots = _rootNode.FindById<ContainerNode>("text_and_dots");
            _reward = _rootNode.FindById<ControlNode>("reward");
            _description_txt = _rootNode.FindById<MultilineBitmapTextNode>("description_txt");
            _template = _rootNode.FindById<ContainerNode>("template");
            _icon_placeholder_big = _rootNode.FindById<ColorCorrectionNode>("icon_placeholder_big");
            _icon_placeholder = _rootNode.FindById<ColorCorrectionNode>("icon_placeholder");
            _new_label = _rootNode.FindById<ControlNode>("new_label");
            _coins_placeholder = _rootNode.FindById<ContainerNode>("coins_placeholder");
            _your_coins = _rootNode.FindById<BitmapTextNode>("your_coins");
            _sector0 = _sectors_container.FindById<ContainerNode>("sector0");
            _sector1 = _sectors_container.FindById<ContainerNode>("sector1");
            _sector2 = _sectors_container.FindById<ContainerNode>("sector2");
            _sector3 = _sectors_container.FindById<ContainerNode>("sector3");
            _sector4 = _sectors_container.FindById<ContainerNode>("sector4");
            _skip_btn = _skip_btn_states.FindById<ButtonNode>("skip_btn");
            _info_bg = _info_bg_cont.FindById<NinePatchNode>("info_bg");
            _items_container = _info_bg_cont.FindById<ContainerNode>("items_container");
            _btn_title = _get_it_btn.FindById<BitmapTextNode>("btn_title");
            _line1_txt = _text_and_dots.FindById<BitmapTextNode>("line1_txt");
            _rt_progress = _text_and_dots.FindById<RenderTargetNode>("rt_progress");
            _line2_txt = _reward.FindById<BitmapTextNode>("line2_txt");
            _result = _reward.FindById<BitmapTextNode>("result");
            _get_it_btn_mc_sfxButtonSound = _get_it_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _keep_btn_mc_sfxButtonSound = _keep_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _mc_sfxButtonSound = _skip_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _dots_progress = _rt_progress.FindById<ProgressBarNode>("dots_progress");
            _sector0_icon_placeholder = _sector0.FindById<ContainerNode>("icon_placeholder");
            _sector1_icon_placeholder = _sector1.FindById<ContainerNode>("icon_placeholder");
            _sector2_icon_placeholder = _sector2.FindById<ContainerNode>("icon_placeholder");
            _sector3_icon_placeholder = _sector3.FindById<ContainerNode>("icon_placeholder");
            _sector4_icon_placeholder = _sector4.FindById<ContainerNode>("icon_placeholder");
            _sector0_item_name = _sector0.FindById<MultilineBitmapTextNode>("item_name");
            _sector1_item_name = _sector1.FindById<MultilineBitmapTextNode>("item_name");
            _sector2_item_name = _sector2.FindById<MultilineBitmapTextNode>("item_name");
            _sector3_item_name = _sector3.FindById<MultilineBitmapTextNode>("item_name");
            _sector4_item_name = _sector4.FindById<MultilineBitmapTextNode>("item_name");
            base.InitializeComponents();
        }

        #endregion /*ComponentInitializers*/

        /// <summary>
        /// Public, so the wheel can also be filled without SetData. The log line joins each
        /// sector's ToRewardString with commas, and Aggregate throws on an empty sector list.
        /// </summary>
        public void SetWheelData(IEnumerable<RewardModel> wheelSectors, RewardModel winner, int winnerSectorIndex)
        {
            var rewards = wheelSectors.ToArray();
            var sectorDescription = rewards.Select(p => p.ToRewardString()).Aggregate((i, j) => $"{i}, {j}");
            Log.Info($"Rotation sectors = [{sectorDescription}], winner sector index = {winnerSectorIndex}");
            _winnerSectorIndex = winnerSectorIndex;
            for (var i = 0; i < rewards.Length; i++)
            {
                // The winner's sector shows the winner model's view, so its amount can differ from
                // the sector entry's, while the label below still comes from the sector entry.
                var reward = _winnerSectorIndex == i ? winner : rewards[i];
                var controlView = _rewardViewFactory.Create(reward, _sectorDescr[i].IconPlaceholder.BoundingRect.Size(), false);
                _sectorDescr[i].IconPlaceholder.AddChild(controlView);
                // Power-up sectors are labelled by power-up type, read from ItemId; all other
                // sectors are labelled by reward type.
                _sectorDescr[i].Text.SetText(rewards[i].Type == RewardType.Powerups
                    ? WooConst.WheelOffersPowerUpsTexts[(PowerUpType) rewards[i].ItemId]
                    : WooConst.WheelOffersRewardTexts[rewards[i].Type]);
            }
        }

        /// <summary>
        /// Spins the sectors container to the winner sector and then waits two more seconds. The
        /// token is not passed to the spin and is checked only after the spin finishes; the closing
        /// wait receives it.
        /// </summary>
        public async Task RotateAsync(CancellationToken token)
        {
            // Passed to the executor as its tick callback; sending off and then on restarts the
            // rotation sound.
            Action tick = () =>
            {
                Rotation_sound_Off();
                Rotation_sound_On();
            };
            var executor = new WheelOfOffersRotationExecutor(
                _sectors_container, _sectors_container.GetFramePulse(),
                _sectors_container.Game.Random, tick);
            // The start delay is in milliseconds as named; angles come from CalculateSectorAngles
            // and the winner index from SetData or SetWheelData.
            var parameters = new WheelRotationExecutor.Parameters
            {
                JumpToMiddle = true,
                SectorsAngles = CalculateSectorAngles(),
                WinnerSectorId = _winnerSectorIndex,
                StartDelayMs = 1000,
                StopDelay = 3000f
            };
            await executor.RotateAsync(parameters);
            if (token.IsCancellationRequested)
            {
                return;
            }

            await MonosyneTimer.WaitSafeAsync(2000f, _sectors_container.GetFramePulse(), token);
        }

        public Task HideAsync(CancellationToken token)
        {
            // Assumes the root is a ControlNode; otherwise the cast throws InvalidCastException.
            return ((ControlNode) _rootNode).ToStateAsync("hide", token);
        }

        /// <summary>
        /// Sector centres 72 degrees apart, offset by 36: i = 0..5 gives 36, 108, 180, 252, 324,
        /// 396, returned reversed as 396, 324, 252, 180, 108, 36. Six values are produced for five
        /// sectors, and 396 is the first centre plus a full turn.
        /// </summary>
        private static int[] CalculateSectorAngles()
        {
            var angles = new List<int>(6);
            for (var i = 0; i <= 5; i++)
            {
                angles.Add(i * 72 + 36);
            }

            angles.Reverse();
            return angles.ToArray();
        }

        /// <summary>
        /// One sector's nodes: where its reward view is added and where its label from WooConst is
        /// set.
        /// </summary>
        public sealed class WheelSector
        {
            public ContainerNode IconPlaceholder;
            public MultilineBitmapTextNode Text;
        }
    }
}
