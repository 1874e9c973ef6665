/*
 * Fills one scrollable description card for a collection item. It combines a nested item template
 * view in a placeholder, description text whose layout is switched by named states and state
 * machine events, and a centered horizontal row of extra content views. The constructor looks up
 * the named nodes and creates every optional content view once. Each SetData call creates the
 * nested template view on the first call only, forwards the model to it, then rewrites the text
 * and rebuilds the row from scratch. OnDispose detaches and disposes all of these.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.City.Models;
using BB.Features.Models.Collections;
using BB.Features.Resources.Remote;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Layouts.Segments;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Inventory.CollectionItems.Description.Common;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Inventory.CollectionItems.Views;

namespace BB.Features.Inventory.CollectionItems.Description.Views {
    /// <summary>
    /// Each optional content view is created once and then only attached to or detached from the
    /// row, so repeated SetData calls reuse the same instances.
    /// </summary>
    public class CollectionItemDescriptionTemplateView
        : UiControl, ICollectionItemDescriptionTemplateView, IScrollItem {
        /// <summary>
        /// Filled with ItemCityTier - 1 in SetMultiCollectionsDescription; for example, tier 3
        /// gives "Complete the 2 set to find this item!".
        /// </summary>
        private const string MultiTurnInCollectionItemDescriptionFormat =
            "Complete the {0} set to find this item!";

        /// <summary>
        /// Token inside model descriptions that is replaced with StringConstants.NewLine before the
        /// text is shown.
        /// </summary>
        private const string NewLineDescriptor = "[br]";

        /// <summary>
        /// Splits a puzzle Description into a title part and a subtitle part.
        /// </summary>
        private const char PuzzleTitleSeparator = '#';

        /// <summary>
        /// Shown in description0 by SetDefaultDescription when the item city is not a series.
        /// </summary>
        private static readonly string DefaultCollectionItemDescription = $"Find this item to{StringConstants.NewLine}reveal the description!";
        
        /// <summary>
        /// Used in place of the default text when IsItemCitySeries is true.
        /// </summary>
        private static readonly string SeriesCollectionItemDescription = $"Find this item to{StringConstants.NewLine}reveal this story!";

        private readonly ICollectionItemViewFactory _collectionItemViewFactory;
        private readonly IContentView _chestView;
        private readonly IContentView _giftView;
        private readonly IContentView _fiveReelSlotsView;
        private readonly IContentView _scatterGameView;
        private readonly IShadowCardView _shadowCardView;
        private readonly IContentView _wheelView;
        private readonly IContentView _pickGameView;
        private readonly IContentView _blitzyTreasureView;
        /// <summary>
        /// The row inside _availableContainer that holds the wrapped content views chosen in
        /// SetDataInternal.
        /// </summary>
        private readonly HFlowLayoutGroupNode _hFlowLayoutGroupNode;
        private readonly IReadOnlyList<GameComponent> _views;

        private readonly ControlNode _descriptionTemplate;
        private readonly ContainerNode _collectionPlaceholder;
        private readonly ControlNode _textAvailable;
        private readonly ControlNode _textDescriptionFields;
        private readonly ContainerNode _availableContainer;
        private readonly TtfTextNode _title;
        private readonly MultilineTtfTextNode _subtitle;
        private readonly MultilineTtfTextNode _description0;
        private readonly MultilineTtfTextNode _description1;
        /// <summary>
        /// Stays null until the first SetData call, so CollectionItemSize throws before then, and
        /// OnDispose uses DisposeIfNotNull for it.
        /// </summary>
        private ICollectionItemTemplateView _collectionItemTemplateView;

        public CollectionItemDescriptionTemplateView(ContainerNode rootNode,
                                                     IHierarchicContentManager contentManager,
                                                     IUiFactory uiFactory,
                                                     ICollectionItemViewFactory collectionItemViewFactory,
                                                     ICollectionItemsDescriptionPathResolver pathResolver)
            : base(rootNode, contentManager) {
            _descriptionTemplate = _rootNode.FindByIdAndVerify<ControlNode>("description_template");
            _collectionPlaceholder = _descriptionTemplate.FindByIdAndVerify<ContainerNode>("collection_placeholder");
            _textAvailable = _descriptionTemplate.FindByIdAndVerify<ControlNode>("text_available");
            _textDescriptionFields = _descriptionTemplate.FindByIdAndVerify<ControlNode>("text_description_fields");
            _availableContainer = _descriptionTemplate.FindByIdAndVerify<ContainerNode>("available_container");
            _title = _descriptionTemplate.FindByIdAndVerify<TtfTextNode>("title");
            _subtitle = _descriptionTemplate.FindByIdAndVerify<MultilineTtfTextNode>("subtitle");
            // The two description fields are looked up under _textDescriptionFields, while every
            // other node is looked up under _descriptionTemplate.
            _description0 = _textDescriptionFields.FindByIdAndVerify<MultilineTtfTextNode>("description0");
            _description1 = _textDescriptionFields.FindByIdAndVerify<MultilineTtfTextNode>("description1");

            _collectionItemViewFactory = collectionItemViewFactory;
            _chestView = uiFactory.Create<RemoteResourceContentView>(pathResolver.ResolveChestViewPath());
            _giftView = uiFactory.Create<RemoteResourceContentView>(pathResolver.ResolveGiftViewPath());
            _fiveReelSlotsView = uiFactory.Create<RemoteResourceContentView>(
                pathResolver.ResolveFiveReelSlotsViewPath());
            _scatterGameView = uiFactory.Create<RemoteResourceContentView>(
                pathResolver.ResolveScatterGameViewPath());
            _shadowCardView = uiFactory.Create<IShadowCardView>(pathResolver.ResolveShadowCardViewPath());
            _wheelView = uiFactory.Create<RemoteResourceContentView>(pathResolver.ResolveWheelViewPath());
            _blitzyTreasureView = uiFactory.
                Create<RemoteResourceContentView>(pathResolver.ResolveBlitzyTreasureViewPath());
            _pickGameView = uiFactory.
                Create<RemoteResourceContentView>(pathResolver.ResolvePickGameViewPath());

            // The row takes the container's size as it is at construction and centers its children
            // horizontally.
            _hFlowLayoutGroupNode = new HFlowLayoutGroupNode(this.Game) {
                BoundingRect = new Rectangle(_availableContainer.BoundingRect.Size()),
                LayoutGroup = {
                    HorizontalAlign = SegmentAlignMode.Center
                }
            };
            _availableContainer.AddChild(_hFlowLayoutGroupNode);

            // Only the root node is exposed through Views; the nested template and content views
            // are children inside it.
            _views = new[] { rootNode };
        }

        public IReadOnlyList<GameComponent> Views => _views;

        public Size ItemSize => this.Content.BoundingRect.Size();

        public Size CollectionItemSize => _collectionItemTemplateView.CollectionItemSize;

        /// <summary>
        /// The order matters: the nested template must exist before it receives the model, and
        /// SetDataInternal then rebuilds the text and the row.
        /// </summary>
        public void SetData(CollectionItemViewModel model, int tag = 0) {
            SetupCollectionItemTemplateView(model);
            _collectionItemTemplateView.SetData(model, tag);
            SetDataInternal(model);
        }

        public Task ShowAmountAnimationAsync(CancellationToken token) {
            return _collectionItemTemplateView.ShowAmountAnimationAsync(token);
        }

        /// <summary>
        /// Because of the early return, the template type is picked from the first model's
        /// CollectionType, and later models are shown in that same template view.
        /// </summary>
        private void SetupCollectionItemTemplateView(CollectionItemViewModel viewModel) {
            if (_collectionItemTemplateView != null) return;
            _collectionItemTemplateView = _collectionItemViewFactory.CreateCollectionItemTemplateView(viewModel.CollectionType);
            _collectionItemTemplateView.SetConfigOptions(CollectionItemViewOptions.CollectionItem | CollectionItemViewOptions.Amount);
            _collectionItemTemplateView.SetSize(_collectionPlaceholder.BoundingRect.Width, _collectionPlaceholder.BoundingRect.Height);
            // The template's nodes are parented under the placeholder after being sized to it.
            _collectionItemTemplateView.Views.ForEach(view => _collectionPlaceholder.AddChild(view as AbstractNode));
        }
        
        /// <summary>
        /// The row is emptied first, so views from the previous model do not stay visible. A slots
        /// item returns early with at most one game view, so the shadow, chest and gift checks are
        /// skipped for it; a slots game type not listed in the switch leaves the row empty.
        /// </summary>
        private void SetDataInternal(CollectionItemViewModel viewModel) {
            SetDescription(viewModel);
            RemoveViews();
            if (viewModel.ItemCityType == CityType.Slots) {
                switch (viewModel.ItemSlotsGameType) {
                    case SlotsGameType.FiveReels:
                        WrapAndAdd(_fiveReelSlotsView);
                        break;
                    case SlotsGameType.Scatter:
                        WrapAndAdd(_scatterGameView);
                        break;
                    case SlotsGameType.BigWheel:
                        WrapAndAdd(_wheelView);
                        break;
                    case SlotsGameType.BlitzyTreasure:
                        WrapAndAdd(_blitzyTreasureView);
                        break;
                    case SlotsGameType.PickGame:
                        WrapAndAdd(_pickGameView);
                        break;
                }
                return;
            } else if (viewModel.ItemIsShadow) {
                if (viewModel.CollectionType == CollectionType.Puzzle) {
                    _shadowCardView.ShowPuzzleView();
                }
                WrapAndAdd(_shadowCardView);
            }

            // The chest and gift views can both be added after the shadow view; the row shows them
            // in the order they are added.
            if (viewModel.ItemIsChest) {
                WrapAndAdd(_chestView);
            }

            // The gift view needs gift center support and an always-giftable item; either
            // condition alone is not enough.
            if (viewModel.SupportsGiftCenter && viewModel.ItemGiftType == CollectionGiftType.AlwaysGiftable) {
                WrapAndAdd(_giftView);
            }
        }

        /// <summary>
        /// RemoveViews runs first, so every content view is detached and its wrapper disposed
        /// before the content views themselves are disposed.
        /// </summary>
        protected override void OnDispose() {
            RemoveViews();

            _collectionPlaceholder.RemoveAllChildren();
            _collectionItemTemplateView.DisposeIfNotNull();
            _chestView.Dispose();
            _giftView.Dispose();
            _fiveReelSlotsView.Dispose();
            _scatterGameView.Dispose();
            _shadowCardView.Dispose();
            _wheelView.Dispose();
            _pickGameView.Dispose();
            _blitzyTreasureView.Dispose();
        }

        /// <summary>
        /// The checks run in order of priority: unicornable, then collected, then multi-collection
        /// cities, where items from the current tier fall back to the default text. The "items"
        /// state is set first, and SetAvailableDescriptionText may replace it with "puzzle".
        /// </summary>
        private void SetDescription(CollectionItemViewModel viewModel) {
            _descriptionTemplate.ToState("items");
            if (viewModel.IsItemUnicornable) {
                SetUnicornableDescription(viewModel);
            } else if (IsItemCollected(viewModel)) {
                SetCompletedDescription(viewModel);
            } else if (viewModel.HasItemCityMultipleCollections) {
                if (viewModel.IsFromCurrentCollectionTier) {
                    SetDefaultDescription(viewModel);
                } else {
                    SetMultiCollectionsDescription(viewModel);
                }
            } else {
                SetDefaultDescription(viewModel);
            }
        }

        /// <summary>
        /// Unlike the completed case, this hides the available-in text and row.
        /// </summary>
        private void SetUnicornableDescription(CollectionItemViewModel viewModel) {
            Text_description_fields_FieldBig();
            HideAvailableIn();
            SetAvailableDescriptionText(viewModel);
        }

        private void SetCompletedDescription(CollectionItemViewModel viewModel) {
            Text_description_fields_FieldBig();
            ShowAvailableIn();
            SetAvailableDescriptionText(viewModel);
        }

        /// <summary>
        /// Uses the small field layout with only description0 set; description1 is not touched
        /// here.
        /// </summary>
        private void SetDefaultDescription(CollectionItemViewModel viewModel) {
            Text_description_fields_FieldSmall();
            ShowAvailableIn();
            _description0.SetText(viewModel.IsItemCitySeries
                ? SeriesCollectionItemDescription
                : DefaultCollectionItemDescription);
        }

        private void ShowAvailableIn() {
            Text_available_Show();
            _availableContainer.Hidden = false;
        }

        private void HideAvailableIn() {
            Text_available_Hide();
            _availableContainer.Hidden = true;
        }

        /// <summary>
        /// Cards put the whole description into description1. Any other collection type uses the
        /// puzzle state and splits on '#'. For example, "Title#Line one[br]Line two" gives the
        /// title "Title" and the subtitle "Line one", a new line, then "Line two". Text with no '#'
        /// puts the same text in both, and with three or more parts the middle ones are dropped.
        /// </summary>
        private void SetAvailableDescriptionText(CollectionItemViewModel viewModel) {
            if (viewModel.CollectionType == CollectionType.Card) {
                _description1.SetText(viewModel.Description.Replace(NewLineDescriptor, StringConstants.NewLine));
                return;
            }
            //puzzle view
            _descriptionTemplate.ToState("puzzle");

            // RemoveEmptyEntries means an empty description, or one made only of '#', leaves both
            // title and subtitle null.
            var titleParts = viewModel.Description.Split(
                new[] { PuzzleTitleSeparator }, System.StringSplitOptions.RemoveEmptyEntries);
            _title.SetText(titleParts.FirstOrDefault());
            _subtitle.SetText(titleParts.LastOrDefault()?.Replace(NewLineDescriptor, StringConstants.NewLine));
        }

        private void SetMultiCollectionsDescription(CollectionItemViewModel viewModel) {
            var newDescription = string.Format(
                MultiTurnInCollectionItemDescriptionFormat,
                viewModel.ItemCityTier - 1);

            Text_description_fields_FieldSmall();
            ShowAvailableIn();
            _description0.SetText(newDescription);
        }

        /// <summary>
        /// Each call creates a new wrapper node; RemoveViewWithParent disposes it later, when the
        /// row is cleared.
        /// </summary>
        private void WrapAndAdd(IContentView contentView) {
            var layoutElementNode = new BoundsLayoutElementNode(this.Content.Game);
            layoutElementNode.SetContentAsChild(contentView.Content);
            _hFlowLayoutGroupNode.AddLayoutElementAsChild(layoutElementNode);
        }

        private void RemoveViews() {
            RemoveViewWithParent(_chestView);
            RemoveViewWithParent(_giftView);
            RemoveViewWithParent(_fiveReelSlotsView);
            RemoveViewWithParent(_scatterGameView);
            RemoveViewWithParent(_shadowCardView);
            RemoveViewWithParent(_wheelView);
            RemoveViewWithParent(_pickGameView);
            RemoveViewWithParent(_blitzyTreasureView);
        }

        /// <summary>
        /// The parent is the wrapper made in WrapAndAdd, and null means the view is not in the row
        /// now. The view is detached before the wrapper is removed with Dispose, so the reused
        /// content view is no longer the wrapper's child at that point.
        /// </summary>
        private static void RemoveViewWithParent(IContentView view) {
            var node = view.Content.Parent;
            if (node == null) return;
            view.RemoveFromParent();
            node.RemoveFromParent(ComponentRemoveMode.Remove | ComponentRemoveMode.Dispose);
        }

        /// <summary>
        /// With ShowBasedOnAmount set, only the amount counts: an item seen by the user but with
        /// amount 0 is treated as not collected.
        /// </summary>
        private static bool IsItemCollected(CollectionItemViewModel viewModel) {
            return viewModel.ShowBasedOnAmount
                ? viewModel.ItemAmount > 0
                : viewModel.IsItemSeenByUser;
        }

        /// <summary>
        /// Sends the "show" event to the available-in text's state machine.
        /// </summary>
        private void Text_available_Show() {
            _textAvailable.StateMachine.SendEvent("show");
        }

        private void Text_available_Hide() {
            _textAvailable.StateMachine.SendEvent("hide");
        }

        /// <summary>
        /// Switches the description fields to the small layout used by the default and
        /// multi-collection texts.
        /// </summary>
        private void Text_description_fields_FieldSmall() {
            _textDescriptionFields.StateMachine.SendEvent("field_small");
        }

        /// <summary>
        /// Switches the description fields to the big layout used by the unicornable and completed
        /// texts.
        /// </summary>
        private void Text_description_fields_FieldBig() {
            _textDescriptionFields.StateMachine.SendEvent("field_big");
        }
    }
}
