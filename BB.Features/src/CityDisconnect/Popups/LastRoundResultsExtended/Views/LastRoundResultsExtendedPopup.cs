/*
 * Shows the last round's results: a postcard loaded from a remote resource, a level-progress
 * component, and a scrolling table of reward cards. The constructor reads node fields that
 * InitializeComponents fills from the scene by id, so those lookups must have run before it.
 * Callers pass the cards through SetDataModel, which also hides or shows the scrollbar, rescales
 * the card area and centres a short single row. An optional XP animation is stored and only
 * started once the popup is shown.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Common;
using BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Views;
using BB.Features.Resources.Remote;
using BB.Features.RoundResults.View.Components;
using BB.Features.Utils;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Layouts;
using Monosyne.MVC;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Views
{
    [SceneResource("builtin/features/popups/shared/round_summary", "scene.object")]
    internal class LastRoundResultsExtendedPopup : PopupWithFrame<Unit>, ILastRoundResultsExtendedPopup
    {
        /// <summary>
        /// This scale shrinks the card area slightly while the scrollbar is visible.
        /// </summary>
        private const float SmallSizeScale = 0.97f;

        private readonly RemoteResourceNode<RemoteResourceContentView> _postcardNode;
        private readonly TableNode _tableNode;
        private ILevelProgressRoundResultViewComponent _levelProgressRoundResultViewComponent;
        private AbstractAction _xpIncreaseAnimation;

        private RasterizerNode _clip_node;
        private ControlNode _placeHolder_postcard;
        private MultilineBitmapTextNode _issue_message_txt;
        private ButtonNode _btn_done;
        private ControlNode _player_progress_ph;
        private ControlNode _scroll_area_controller;
        private ControlNode _cards_ph;
        private ControlNode _scrollbar_up;
        private ControlNode _scroll_bar_bg;
        private ControlNode _scroll_bar_container;
        private SpriteNode _scroll_bg_spr;
        private SpriteScrollBarNode _scroll_bar;

        public LastRoundResultsExtendedPopup(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory,
            IRemoteResourceLoader loader,
            IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager, uiFactory)
        {
            _postcardNode = new RemoteResourceNode<RemoteResourceContentView>(Game, loader, true);
            _placeHolder_postcard.AddChild(_postcardNode);

            // The table takes its width from the scroll area and its height from the clip node.
            var tableSize = new Size(_scroll_area_controller.BoundingRect.Width, _clip_node.BoundingRect.Height);

            // Each column is fixed at a sixth of the table width. Rows size themselves to their
            // content.
            _tableNode = new TableNode(Game)
            {
                Binding = new RoundResultsExtendedBinding(uiFactory),
                VerticalBar = _scroll_bar,

                BoundingRect = new Rectangle(tableSize),

                DefaultColumnResizeMode = ResizeMode.FixedSize,
                DefaultColumnWidth = tableSize.Width / 6,

                DefaultRowResizeMode = ResizeMode.AutoSize,
            };

            _cards_ph.AddChild(_tableNode);

            HandleCloseButton(_btn_done);
            // The done button closes the popup, and the default close button is hidden.
            HideCloseButton();

            // Enter presses the done button only when the keyboard settings enable it.
            _btn_done.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public string PostcardAssetPath
        {
            set => _postcardNode.Path = value;
        }

        public bool IsIssueMessageVisible
        {
            set => _issue_message_txt.Visible = value;
        }

        public ILevelProgressRoundResultViewComponent LevelsProgressView
        {
            get => _levelProgressRoundResultViewComponent;
            set
            {
                // The component is scaled to fit the progress placeholder.
                _player_progress_ph.AddWithScaling(value);
                _levelProgressRoundResultViewComponent = value;
            }
        }

        public void SetDataModel(RoundResultsExtendedDataModel model)
        {
            // The model goes to the table first, because OnDataModelChanged measures a card node
            // found inside the table.
            _tableNode.DataModel = model;
            OnDataModelChanged(model);
        }

        public void SetXpIncreaseAnimation(AbstractAction animation)
        {
            _xpIncreaseAnimation = animation;
        }

        protected override void OnShowed()
        {
            base.OnShowed();

            // The animation is driven by the frame pulse. Nothing runs if SetXpIncreaseAnimation
            // was never called.
            _xpIncreaseAnimation?.StartAction(Content.GetFramePulse());
        }

        private void OnDataModelChanged(RoundResultsExtendedDataModel dataModel)
        {
            // With 6 columns: 4 items are centred and the scrollbar is hidden. 6 items fill one
            // row exactly, so there is no centring and still no scrollbar. 7 items show the
            // scrollbar and scale the cards to 0.97.
            var centerAlignmentRequired = dataModel.ItemsCount < dataModel.ColumnsCount;
            var mustHideScrollbar = dataModel.ItemsCount <= dataModel.ColumnsCount;

            _scrollbar_up.Hidden = mustHideScrollbar;
            _cards_ph.TransformModel.Scale = mustHideScrollbar ? Vector2D.One : new Vector2D(SmallSizeScale, SmallSizeScale);
            
            var originVector = centerAlignmentRequired ? GetAlignOriginVector(dataModel.ItemsCount) : Vector2D.Zero;
            _scroll_area_controller.TransformModel.Origin = originVector;
        }

        private Vector2D GetAlignOriginVector(int itemsCount)
        {
            // One card's width stands for the width of every card.
            var cardItemNode = _tableNode.FindById("reward_card");
            var cardItemWidth = cardItemNode.BoundingRect.Size().Width;
            // The gap is the column width left over after the card.
            var tableNodeGap = _tableNode.DefaultColumnWidth - cardItemWidth;

            var totalWidthOfCards = cardItemWidth * itemsCount + tableNodeGap * (itemsCount - 1);

            // Half of the unused width, negated, becomes the origin. For example, an area width of
            // 1200, a column width of 200, a card width of 160 and 4 items give a gap of 40 and a
            // total of 760, so x = -(1200-760)/2 = -220.
            return new Vector2D(-(_scroll_area_controller.BoundingRect.Width - totalWidthOfCards) / 2, 0);
        }
        
        /// <summary>
        /// These send named events to the done button's state machine, either directly or as an
        /// awaitable task.
        /// </summary>
        private void Btn_done_Up()
        {
            _btn_done.StateMachine.SendEvent("up");
        }

        private Task Btn_done_Up_Async()
        {
            return SendEventAsync(_btn_done, "up");
        }

        private void Btn_done_Diss()
        {
            _btn_done.StateMachine.SendEvent("diss");
        }

        private Task Btn_done_Diss_Async()
        {
            return SendEventAsync(_btn_done, "diss");
        }

        protected override void InitializeComponents()
        {
            // Each lookup searches inside a parent found earlier, so the order matters. The base
            // call comes last.
            _clip_node = _rootNode.FindById<RasterizerNode>("clip_node");
            _placeHolder_postcard = _rootNode.FindById<ControlNode>("placeHolder_postcard");
            _issue_message_txt = _rootNode.FindById<MultilineBitmapTextNode>("issue_message_txt");
            _btn_done = _rootNode.FindById<ButtonNode>("btn_done");
            _player_progress_ph = _rootNode.FindById<ControlNode>("player_progress_ph");
            _scroll_area_controller = _clip_node.FindById<ControlNode>("scroll_area_controller");
            _cards_ph = _scroll_area_controller.FindById<ControlNode>("cards_ph");
            _scrollbar_up = _scroll_area_controller.FindById<ControlNode>("scrollbar_up");
            _scroll_bar_bg = _scrollbar_up.FindById<ControlNode>("scroll_bar_bg");
            _scroll_bar_container = _scrollbar_up.FindById<ControlNode>("scroll_bar_container");
            _scroll_bg_spr = _scroll_bar_bg.FindById<SpriteNode>("scroll_bg_spr");
            _scroll_bar = _scroll_bar_container.FindById<SpriteScrollBarNode>("scroll_bar");
            base.InitializeComponents();
        }
    }
}
