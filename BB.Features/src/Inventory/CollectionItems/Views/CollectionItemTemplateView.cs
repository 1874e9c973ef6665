/*
 * Renders one collection item as a button built from a scene template. The constructor splits the
 * button into four layers (background, item placeholder, gift box and the rest of the button),
 * which callers place through Views and which SetSize scales together. Callers set the config
 * options and foreground type, then SetData stores the view model. UpdateData then turns the
 * option flags and model into state-machine events on the button, amount badge and gift box. The
 * second partial part wraps each named event, and the third binds the child nodes by id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Inventory.CollectionItems.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using CollectionGiftType = BB.Features.Models.Collections.CollectionGiftType;

namespace BB.Features.Inventory.CollectionItems.Views
{
    [SceneResource("builtin/features/inventory/inventory", "collections_template.object")]
    public partial class CollectionItemTemplateView : UiControl, ICollectionItemTemplateView
    {
        /// <summary>
        /// The four layer nodes, in draw order; SetSize gives every entry the same scale.
        /// </summary>
        private readonly IReadOnlyList<AbstractNode> _views;
        /// <summary>
        /// Loads the item image from the model's ResourcePath into the placeholder's bounds; its
        /// world position also backs the view model's GetViewPosition.
        /// </summary>
        private readonly RemoteResourceNode<BB.Features.Resources.Remote.RemoteResourceContentView> _remoteResourceNode;
        /// <summary>
        /// Flag set read by UpdateData. If SetConfigOptions was not called first, no flag is set:
        /// clicks stay off, the placeholder is hidden and the Amount and Gift branches are skipped.
        /// </summary>
        private CollectionItemViewOptions _configOptions;
        /// <summary>
        /// Chooses the placeholder tint in GetForegroundColor, so it must be set before SetData to
        /// have any effect.
        /// </summary>
        private CollectionItemForegroundType _foregroundType;

        /// <summary>
        /// Null until SetData; PlayHighlightAnimation and OnClicked read it.
        /// </summary>
        private CollectionItemViewModel _viewModel;

        public CollectionItemTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager)
        {
            // These three nodes come from InitializeComponents, which must already have run. They
            // are detached from the button but keep their positions, so each can be drawn as its
            // own layer.
            _bg.RemoveFromParentSavingPosition();
            _collection_placeholder_cont.RemoveFromParentSavingPosition();
            _gift_cont.RemoveFromParentSavingPosition();
            // DrawOrder values 0 to 3 match each node's index in _views, with the remaining button
            // content under rootNode last.
            _bg.DrawOrder = 0;
            _collection_placeholder_cont.DrawOrder = 1;
            _gift_cont.DrawOrder = 2;
            rootNode.DrawOrder = 3;
            _views = new AbstractNode[] { _bg, _collection_placeholder_cont, _gift_cont, rootNode };
            // The remote image node is given the placeholder's bounds. It is then wrapped in a
            // shadow-and-glow node that takes ownership of it, and that node is added under the
            // placeholder.
            _remoteResourceNode = new RemoteResourceNode<Resources.Remote.RemoteResourceContentView>(Game, remoteResourceLoader, true)
            {
                BoundingRect = _collection_placeholder.BoundingRect
            };
            var effectsNode = new ShadowAndGlowEffectNode(Game);
            effectsNode.SetView(_remoteResourceNode);
            effectsNode.AddOwnership(_remoteResourceNode);
            _collection_placeholder.AddChild(effectsNode);
        }

        /// <summary>
        /// Exposes the layers for the caller to add to the scene, since three of them no longer sit
        /// under rootNode.
        /// </summary>
        public IReadOnlyList<GameComponent> Views => _views;

        /// <summary>
        /// The last size passed to SetSize; it keeps its default until SetSize is called.
        /// </summary>
        public Size ItemSize { get; private set; }

        /// <summary>
        /// Collection Item placeholder container.
        /// </summary>
        public ContainerNode CollectionPlaceholder => _collection_placeholder;

        /// <summary>
        /// Must follow SetConfigOptions and SetForegroundType, because UpdateData reads both.
        /// </summary>
        public void SetData(CollectionItemViewModel model, int tag = 0)
        {
            _viewModel = model;

            // The delegate reads the remote node's world position each time it is called, so the
            // view model gets the current position rather than one fixed at SetData.
            _viewModel.GetViewPosition = () => _remoteResourceNode.TransformModel.WorldTransform.Position;

            UpdateData(model);
        }

        public void SetSize(int width, int height)
        {
            ItemSize = new Size(width, height);

            var stretchMode = StretchMode.ScaleToTarget;
            var dir = StretchDirection.Any;
            var target = new SizeF(ItemSize);
            var source = new SizeF(Content.BoundingRect.Size());

            // ScaleToTarget with any direction computes one scale from the template content's
            // bounding size and the requested size. Applying that scale to all four layers keeps
            // the detached ones aligned with the button.
            var scale = Stretch.CalculateScale(stretchMode, dir, ref target, ref source);

            foreach (var node in _views)
            {
                node.TransformModel.Scale = scale;
            }
        }

        public void SetConfigOptions(CollectionItemViewOptions config)
        {
            _configOptions = config;
        }

        public void SetForegroundType(CollectionItemForegroundType type)
        {
            _foregroundType = type;
        }

        /// <summary>
        /// Starts the round_anim event without awaiting the returned task.
        /// </summary>
        public void PlayBlinkAnimation()
        {
            Collections_button_RoundAnim_Async();
        }

        /// <summary>
        /// The synchronous form sends won_show and returns. PlayWonAnimationAsync lets a caller
        /// wait for it, and GetWonAnimation wraps the same state as an interval action for
        /// sequencing.
        /// </summary>
        public void PlayWonAnimation()
        {
            Collections_button_WonShow();
        }

        public Task PlayWonAnimationAsync() => Collections_button_WonShow_Async();

        public AbstractIntervalAction GetWonAnimation()
        {
            return _collections_button.ChangeStateAndWait("won_show");
        }

        /// <summary>
        /// Needs SetData first. Never-giftable items use the dark blue highlight and all other
        /// items use the standard one.
        /// </summary>
        public void PlayHighlightAnimation()
        {
            if (_viewModel.ItemGiftType == CollectionGiftType.NeverGiftable)
                Collections_button_HighlightDarkblue();
            else
                Collections_button_HighlightAnim();
        }

        /// <summary>
        /// Maps the gift type and overview flag to one of four button events. A never-giftable item
        /// gets up1 with overview or simple_darkblue without it; any other type gets up or simple.
        /// Example: a giftable item with OverviewActive set sends up.
        /// </summary>
        public void SetBackground(CollectionGiftType giftType, bool isWithOverview)
        {
            if (giftType == CollectionGiftType.NeverGiftable)
            {
                if (isWithOverview)
                    Collections_button_Up1();
                else
                    Collections_button_SimpleDarkblue();
            }
            else if (isWithOverview)
            {
                Collections_button_Up();
            }
            else
            {
                Collections_button_Simple();
            }
        }

        /// <summary>
        /// The three detached layers are disposed here explicitly, as they were removed from the
        /// tree under rootNode; base disposal runs afterwards.
        /// </summary>
        protected override void OnDispose()
        {
            _bg.Dispose();
            _collection_placeholder_cont.Dispose();
            _gift_cont.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Subscribed only while the OverviewActive flag is set; it forwards the click to the view
        /// model.
        /// </summary>
        private void OnClicked()
        {
            _viewModel.DoClick();
        }

        private void UpdateData(CollectionItemViewModel viewModel)
        {
            _remoteResourceNode.Path = _viewModel.ResourcePath;
            _remoteResourceNode.SetIdIfEmpty("collection_item_id", _viewModel.ItemId);

            var clickActive = (_configOptions & CollectionItemViewOptions.OverviewActive) != 0;
            // Detaching first means repeated UpdateData calls leave at most one OnClicked handler,
            // and clearing OverviewActive removes the handler.
            _collections_button.Clicked -= OnClicked;

            if (clickActive)
                _collections_button.Clicked += OnClicked;

            // Items with a baked background leave the button's background state as it was.
            if (!viewModel.IsBakedBackground)
                SetBackground(viewModel.ItemGiftType, clickActive);

            // The tint is worked out only when the placeholder is shown.
            _collection_placeholder_cont.Visible = (_configOptions & CollectionItemViewOptions.CollectionItem) != 0;
            if (_collection_placeholder_cont.Visible)
                SetForeground(viewModel);

            // Without the Amount flag no event goes to the badge, so it keeps whatever state it
            // already had.
            if ((_configOptions & CollectionItemViewOptions.Amount) != 0)
            {
                var isAccentColor = (_configOptions & CollectionItemViewOptions.AccentBadge) != 0;
                SetAmount(viewModel, isAccentColor);
            }

            // Without gift-center support the gift box is always emptied. With support but no Gift
            // flag, the box is left unchanged.
            if (_viewModel.SupportsGiftCenter)
            {
                if ((_configOptions & CollectionItemViewOptions.Gift) != 0)
                    SetGiftBox(viewModel);
            }
            else
            {
                Gift_cont_Empty();
            }

            // Both one-shot flags are cleared after playing, so the next UpdateData does not
            // replay the animation.
            if (viewModel.IsForceBlink)
            {
                PlayBlinkAnimation();
                viewModel.IsForceBlink = false;
            }

            if (viewModel.IsJustFirstlyCollected)
            {
                PlayHighlightAnimation();
                viewModel.IsJustFirstlyCollected = false;
            }
        }

        private void SetForeground(CollectionItemViewModel viewModel)
        {
            _collection_placeholder.TransformModel.Color = GetForegroundColor(viewModel);
        }

        /// <summary>
        /// A giftable item shows the gift box, shifted down when the model sets
        /// IsGiftContainerShifted; otherwise the box is emptied.
        /// </summary>
        private void SetGiftBox(CollectionItemViewModel viewModel)
        {
            if (viewModel.CanGift())
            {
                if (viewModel.IsGiftContainerShifted)
                {
                    Gift_cont_GiftShiftedDown();
                    return;
                }

                Gift_cont_Gift();
                return;
            }

            Gift_cont_Empty();
        }

        /// <summary>
        /// Colour priority is AccentBadge red first, then orange for a giftable item, else cyan.
        /// Example: amount 3, no accent and CanGift true give the orange badge with the text 3. An
        /// amount of 0 or below empties the badge.
        /// </summary>
        private void SetAmount(CollectionItemViewModel viewModel, bool isAccentColor)
        {
            var amount = viewModel.ItemAmount;

            if (amount > 0) // Explicitly check if amount is greater than 0!
            {
                Amount_cont_Show();
                if (isAccentColor)
                    Amount_bg_Red();
                else if (viewModel.CanGift())
                    Amount_bg_Orange();
                else
                    Amount_bg_Cyan();

                _text_colletions_amount.SetText(amount.ToString());
            }
            else
            {
                Amount_cont_Empty();
            }
        }

        /// <summary>
        /// Returns a black or white tint for the placeholder. The two status-based modes pick white
        /// when the item is collected or seen, and any unlisted value falls back to white.
        /// </summary>
        private Color GetForegroundColor(CollectionItemViewModel viewModel)
        {
            switch (_foregroundType)
            {
                case CollectionItemForegroundType.ForeverBlack:
                    return Color.Black;
                case CollectionItemForegroundType.ForeverColored:
                    return Color.White;
                case CollectionItemForegroundType.ByCollectionStatus:
                    return viewModel.IsItemCollected ? Color.White : Color.Black;
                case CollectionItemForegroundType.IfIsSeenByUser:
                    return viewModel.IsItemSeenByUser ? Color.White : Color.Black;
                default:
                    return Color.White;
            }
        }

        /// <summary>
        /// With the Conditional attribute, calls to this method are compiled only in builds that
        /// define DEV_BUILD.
        /// </summary>
        [System.Diagnostics.Conditional("DEV_BUILD")]
        public void SetCollectionItemIdBasedOnAmount(long itemAmount, int itemId)
        {
            if (itemAmount > 0)
            {
                var itemAmountS = itemId.ToString();
            }
        }
    }

    public partial class CollectionItemTemplateView
    {
        /// <summary>
        /// Each helper sends one named event to a node's state machine. The plain form returns at
        /// once, and the _Async form returns the SendEventAsync task so callers can await the
        /// transition.
        /// </summary>
        private void Collections_button_Up()
        {
            _collections_button.StateMachine.SendEvent("up");
        }

        private Task Collections_button_Up_Async()
        {
            return SendEventAsync(_collections_button, "up");
        }

        private void Collections_button_Up1()
        {
            _collections_button.StateMachine.SendEvent("up1");
        }

        private Task Collections_button_Up1_Async()
        {
            return SendEventAsync(_collections_button, "up1");
        }

        private void Collections_button_Simple()
        {
            _collections_button.StateMachine.SendEvent("simple");
        }

        private Task Collections_button_Simple_Async()
        {
            return SendEventAsync(_collections_button, "simple");
        }

        private void Collections_button_SimpleDarkblue()
        {
            _collections_button.StateMachine.SendEvent("simple_darkblue");
        }

        private Task Collections_button_SimpleDarkblue_Async()
        {
            return SendEventAsync(_collections_button, "simple_darkblue");
        }

        private void Collections_button_RoundStatic()
        {
            _collections_button.StateMachine.SendEvent("round_static");
        }

        private Task Collections_button_RoundStatic_Async()
        {
            return SendEventAsync(_collections_button, "round_static");
        }

        private void Collections_button_RoundAnim()
        {
            _collections_button.StateMachine.SendEvent("round_anim");
        }

        private Task Collections_button_RoundAnim_Async()
        {
            return SendEventAsync(_collections_button, "round_anim");
        }

        private void Collections_button_WonShow()
        {
            _collections_button.StateMachine.SendEvent("won_show");
        }

        private Task Collections_button_WonShow_Async()
        {
            return SendEventAsync(_collections_button, "won_show");
        }

        private void Collections_button_WonHide()
        {
            _collections_button.StateMachine.SendEvent("won_hide");
        }

        private Task Collections_button_WonHide_Async()
        {
            return SendEventAsync(_collections_button, "won_hide");
        }

        private void Collections_button_HighlightAnim()
        {
            _collections_button.StateMachine.SendEvent("highlight_anim");
        }

        private Task Collections_button_HighlightAnim_Async()
        {
            return SendEventAsync(_collections_button, "highlight_anim");
        }

        private void Collections_button_HighlightDarkblue()
        {
            _collections_button.StateMachine.SendEvent("highlight_darkblue");
        }

        private Task Collections_button_HighlightDarkblue_Async()
        {
            return SendEventAsync(_collections_button, "highlight_darkblue");
        }

        private void Amount_cont_Empty()
        {
            _amount_cont.StateMachine.SendEvent("empty");
        }

        private Task Amount_cont_Empty_Async()
        {
            return SendEventAsync(_amount_cont, "empty");
        }

        private void Amount_cont_Show()
        {
            _amount_cont.StateMachine.SendEvent("show");
        }

        private Task Amount_cont_Show_Async()
        {
            return SendEventAsync(_amount_cont, "show");
        }

        private void Amount_bg_Orange()
        {
            _amount_bg.StateMachine.SendEvent("orange");
        }

        private Task Amount_bg_Orange_Async()
        {
            return SendEventAsync(_amount_bg, "orange");
        }

        private void Amount_bg_Cyan()
        {
            _amount_bg.StateMachine.SendEvent("cyan");
        }

        private Task Amount_bg_Cyan_Async()
        {
            return SendEventAsync(_amount_bg, "cyan");
        }

        private void Amount_bg_Red()
        {
            _amount_bg.StateMachine.SendEvent("red");
        }

        private Task Amount_bg_Red_Async()
        {
            return SendEventAsync(_amount_bg, "red");
        }

        private void Gift_cont_Empty()
        {
            _gift_cont.StateMachine.SendEvent("empty");
        }

        private Task Gift_cont_Empty_Async()
        {
            return SendEventAsync(_gift_cont, "empty");
        }

        private void Gift_cont_Gift()
        {
            _gift_cont.StateMachine.SendEvent("gift");
        }

        private Task Gift_cont_Gift_Async()
        {
            return SendEventAsync(_gift_cont, "gift");
        }

        private void Gift_cont_GiftShiftedDown()
        {
            _gift_cont.StateMachine.SendEvent("gift_shifted_down");
        }

        private Task Gift_cont_GiftShiftedDown_Async()
        {
            return SendEventAsync(_gift_cont, "gift_shifted_down");
        }
    }

    public partial class CollectionItemTemplateView
    {
        /// <summary>
        /// Child nodes of the template, bound by id in InitializeComponents.
        /// </summary>
        private ButtonNode _collections_button;
        private ColorCorrectionNode _bg;
        private ControlNode _amount_cont;
        private ColorCorrectionNode _collection_placeholder_cont;
        private ControlNode _gift_cont;
        private SoundNode _mc_sfxButtonSound;
        private NinePatchNode _bg_bg;
        private ContainerNode _amount;
        private ContainerNode _collection_placeholder;
        private ControlNode _amount_bg;
        private BitmapTextNode _text_colletions_amount;

        protected override void InitializeComponents()
        {
            // Each lookup is scoped to a parent found earlier, so the three children with id bg
            // resolve to different nodes: the button's, the one inside that, and the amount
            // badge's.
            _collections_button = _rootNode.FindById<ButtonNode>("collections_button");
            _bg = _collections_button.FindById<ColorCorrectionNode>("bg");
            _amount_cont = _collections_button.FindById<ControlNode>("amount_cont");
            _collection_placeholder_cont = _collections_button.FindById<ColorCorrectionNode>("collection_placeholder_cont");
            _gift_cont = _collections_button.FindById<ControlNode>("gift_cont");
            _mc_sfxButtonSound = _collections_button.FindById<SoundNode>("mc_sfxButtonSound");
            _bg_bg = _bg.FindById<NinePatchNode>("bg");
            _amount = _amount_cont.FindById<ContainerNode>("amount");
            _collection_placeholder = _collection_placeholder_cont.FindById<ContainerNode>("collection_placeholder");
            _amount_bg = _amount.FindById<ControlNode>("bg");
            _text_colletions_amount = _amount.FindById<BitmapTextNode>("text_colletions_amount");

            base.InitializeComponents();
        }
    }
}
