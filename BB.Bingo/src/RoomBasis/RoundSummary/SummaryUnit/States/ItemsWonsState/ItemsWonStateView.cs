/*
 * Drives the round-summary screen that shows the items the player won and the collect and share
 * buttons, built from the scene resource named on the class. InitializeComponents looks the scene
 * nodes up by id, and the constructor then relays the two buttons' clicks to the
 * CollectButtonClicked and ShareButtonClicked events. ShowItemsWonAsync picks a three-item or
 * six-item layout by count, lays the item views out in a grid inside the item container and
 * reveals each one after a random delay. ShowItemsWonTextAsync and HideItemsWonAsync use the same
 * three-item threshold, and all layout changes are made by sending named events to node state
 * machines.
 */
using System.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.Rewards.UIControls.GridLayout;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Layouts.Segments;
using PackageAttributes;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.ItemsWonsState
{
    [SceneResource("builtin/bingo/round_summary", "item_win.object")]
    internal class ItemsWonStateView : RoundSummaryStateViewBase, IItemsWonStateView
    {
        #region Private Fields

        /// <summary>
        /// Supplies the random delay before each won item appears.
        /// </summary>
        private readonly Random _random;
        
        private ControlNode _item_win;
        private ContainerNode _text_won, _item_won, _item_won_container;
        private ControlNode _collect_share;
        private BitmapTextNode _item_won_text, _item_won_count;
        private ButtonNode _collect_only_btn, _collect_share_btn;
        private SoundNode _collect_only_btn_mc_sfxButtonSound, _collect_share_btn_mc_sfxButtonSound;

        #endregion

        #region Properties

        /// <summary>
        /// Size of the item_won node's bounds, the same rectangle ConstructItemsGrid passes to the
        /// grid.
        /// </summary>
        public Monosyne.Size WonItemDefaultSize => _item_won.BoundingRect.Size();

        /// <summary>
        /// Both events start with an empty handler, so the click relays can invoke them without a
        /// null check even when nobody has subscribed.
        /// </summary>
        public event Action CollectButtonClicked = () => { };
        public event Action ShareButtonClicked = () => { };

        #endregion

        #region Constructor

        public ItemsWonStateView(Random random, ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _random = random;
            // The buttons are only assigned in InitializeComponents, so these subscriptions
            // require that method to have run during base construction; OnDispose removes them
            // again.
            _collect_only_btn.Clicked += OnCollectButtonClicked;
            _collect_share_btn.Clicked += OnShareButtonClicked;
        }

        #endregion

        #region Public Methods

        public Task ShowShareButtonsAsync(CancellationToken token)
        {
            // The default event is sent first and not awaited, then the returned task follows the
            // btns_show event.
            Collect_share_Default();
            return Collect_share_BtnsShow_Async();
        }

        public Task HideShareButtonAsync(CancellationToken token) => Collect_share_Default_Async();

        public async Task ShowItemsWonAsync(List<ICollectionFlyRewardView> items)
        {
            // More than three items selects the six-item layout, otherwise the three-item one;
            // four items send item_6_start. The grid is added to the container before the items
            // appear, and the task ends once every item has appeared.
            if (items.Count > 3)
            {
                Item_win_Item6Start();
            }
            else
            {
                Item_win_Item3Start();
            }

            var itemsGrid = ConstructItemsGrid(items);
            _item_won_container.AddChild(itemsGrid);
            await AppearItemsAsync(items);
        }

        public Task ShowItemsWonTextAsync(int itemsCount)
        {
            // A count of 1 or less uses the singular text.
            _item_won_text.SetText(itemsCount > 1 ? "Items won" : "Item won");
            _item_won_count.SetText(itemsCount.ToString());

            // Same threshold as ShowItemsWonAsync: three or fewer items use the item_3 events.
            return itemsCount <= 3 ? Item_win_Item3Show_Async() : Item_win_Item6Show_Async();
        }

        public Task HideItemsWonAsync(int itemsCount) => 
            itemsCount <= 3 ? Item_win_Item3Hide_Async() : Item_win_Item6Hide_Async();

        /// <summary>
        /// Unsubscribes before base disposal, matching the subscriptions made in the constructor.
        /// </summary>
        protected override void OnDispose()
        {
            _collect_only_btn.Clicked -= OnCollectButtonClicked;
            _collect_share_btn.Clicked -= OnShareButtonClicked;

            base.OnDispose();
        }

        #endregion
        
        #region Private methods

        /// <summary>
        /// Places the origin at minus half the scaled width and height; content 100 by 80 at scale
        /// 0.5 gives (-25, -20).
        /// </summary>
        private static Vector2D CalcItemOriginPosition(IContentView view)
        {
            var x = -view.Content.BoundingRect.Width * view.Content.TransformModel.Scale.X
                    / 2;
            var y = -view.Content.BoundingRect.Height * view.Content.TransformModel.Scale.Y
                    / 2;
            return new Vector2D(x, y);
        }

        private GridLayoutControl ConstructItemsGrid(List<ICollectionFlyRewardView> items)
        {
            // The grid is bounded by the container, uses the item_won rectangle and
            // ItemsWonSpacings, and is filled from the left top with ItemsWonCountInRow items per
            // row.
            var grid = new GridLayoutControl(_item_won_container.BoundingRect, _item_won.BoundingRect,
                RoundSummaryConstants.ItemsWonSpacings,
                SegmentAlignMode.LeftTop, Content.Game);
            var gridTemplate = new GridTemplate(RoundSummaryConstants.ItemsWonCountInRow, items.Count);

            var contents = items.Select(i => i.Content).ToArray();
            // Fill places the contents in list order; AddOwnership is then called with each item
            // view itself, not only its content.
            grid.Fill(contents, gridTemplate);

            foreach (var item in items)
            {
                grid.AddOwnership(item);
            }

            return grid;
        }

        private Task AppearItemsAsync(List<ICollectionFlyRewardView> items)
        {
            // Each item is hidden and given its origin before its sequence starts, so none shows
            // early. The sequences all start on the frame pulse, each waiting its own random
            // delay, and the returned task finishes when all have run; with no items it is already
            // complete.
            var tasks = new List<Task>();
            
            foreach (var item in items)
            {
                item.Content.Visible = false;
                item.Content.TransformModel.Origin = CalcItemOriginPosition(item);
                
                var sequence = new SequenceInterval(
                    new EmptyIntervalAction(CalcAppearItemDelay()),
                    new FuncIntervalAction(() => item.Content.Visible = true, false),
                    new FuncIntervalAction(item.PlayWonAnimation, false));

                tasks.Add(sequence.StartActionAsync(Content.GetFramePulse()));
            }

            return Task.WhenAll(tasks);
        }

        /// <summary>
        /// Random.Next excludes the upper bound, so the delay runs from MinShowWonCollectionDelayMs
        /// up to one below MaxShowWonCollectionDelayMs.
        /// </summary>
        private int CalcAppearItemDelay() => _random.Next(RoundSummaryConstants.MinShowWonCollectionDelayMs, RoundSummaryConstants.MaxShowWonCollectionDelayMs);

        private void OnShareButtonClicked() => ShareButtonClicked();

        private void OnCollectButtonClicked() => CollectButtonClicked();

        /// <summary>
        /// Each helper sends one named event to a node's state machine: the plain form calls
        /// StateMachine.SendEvent and returns nothing, while the _Async form returns the task from
        /// SendEventAsync for callers that wait.
        /// </summary>
        private void Item_win_Default()
        {
            _item_win.StateMachine.SendEvent("default");
        }

        private Task Item_win_Default_Async()
        {
            return SendEventAsync(_item_win, "default");
        }

        private void Item_win_Item3Start()
        {
            _item_win.StateMachine.SendEvent("item_3_start");
        }

        private Task Item_win_Item3Start_Async()
        {
            return SendEventAsync(_item_win, "item_3_start");
        }

        private void Item_win_Item3Show()
        {
            _item_win.StateMachine.SendEvent("item_3_show");
        }

        private Task Item_win_Item3Show_Async()
        {
            return SendEventAsync(_item_win, "item_3_show");
        }

        private void Item_win_Item3Hide()
        {
            _item_win.StateMachine.SendEvent("item_3_hide");
        }

        private Task Item_win_Item3Hide_Async()
        {
            return SendEventAsync(_item_win, "item_3_hide");
        }

        private void Item_win_Item6Start()
        {
            _item_win.StateMachine.SendEvent("item_6_start");
        }

        private Task Item_win_Item6Start_Async()
        {
            return SendEventAsync(_item_win, "item_6_start");
        }

        private void Item_win_Item6Show()
        {
            _item_win.StateMachine.SendEvent("item_6_show");
        }

        private Task Item_win_Item6Show_Async()
        {
            return SendEventAsync(_item_win, "item_6_show");
        }

        private void Item_win_Item6Hide()
        {
            _item_win.StateMachine.SendEvent("item_6_hide");
        }

        private Task Item_win_Item6Hide_Async()
        {
            return SendEventAsync(_item_win, "item_6_hide");
        }

        private void Collect_share_Default()
        {
            _collect_share.StateMachine.SendEvent("default");
        }

        private Task Collect_share_Default_Async()
        {
            return SendEventAsync(_collect_share, "default");
        }

        private void Collect_share_BtnsShow()
        {
            _collect_share.StateMachine.SendEvent("btns_show");
        }

        private Task Collect_share_BtnsShow_Async()
        {
            return SendEventAsync(_collect_share, "btns_show");
        }

        private void Collect_share_BtnsAnimShow()
        {
            _collect_share.StateMachine.SendEvent("btns_anim_show");
        }

        private Task Collect_share_BtnsAnimShow_Async()
        {
            return SendEventAsync(_collect_share, "btns_anim_show");
        }

        private void Collect_share_BtnsAnimHide()
        {
            _collect_share.StateMachine.SendEvent("btns_anim_hide");
        }

        private Task Collect_share_BtnsAnimHide_Async()
        {
            return SendEventAsync(_collect_share, "btns_anim_hide");
        }

        private void Collect_only_btn_Up()
        {
            _collect_only_btn.StateMachine.SendEvent("up");
        }

        private Task Collect_only_btn_Up_Async()
        {
            return SendEventAsync(_collect_only_btn, "up");
        }

        private void Collect_share_btn_Up()
        {
            _collect_share_btn.StateMachine.SendEvent("up");
        }

        private Task Collect_share_btn_Up_Async()
        {
            return SendEventAsync(_collect_share_btn, "up");
        }

        protected override void InitializeComponents()
        {
            // Lookups go parent first: text_won, collect_share and the item nodes are searched
            // inside item_win, the labels inside text_won, the buttons inside collect_share and
            // each sound inside its button, so this order must be kept.
            _item_win = _rootNode.FindById<ControlNode>("item_win");
            _text_won = _item_win.FindById<ContainerNode>("text_won");
            _collect_share = _item_win.FindById<ControlNode>("collect_share");
            _item_won = _item_win.FindById<ContainerNode>("item_won");
            _item_won_container = _item_win.FindById<ContainerNode>("item_won_container");
            _item_won_text = _text_won.FindById<BitmapTextNode>("item_won_text");
            _item_won_count = _text_won.FindById<BitmapTextNode>("item_won_count");
            _collect_only_btn = _collect_share.FindById<ButtonNode>("collect_only_btn");
            _collect_share_btn = _collect_share.FindById<ButtonNode>("collect_share_btn");
            _collect_only_btn_mc_sfxButtonSound = _collect_only_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _collect_share_btn_mc_sfxButtonSound = _collect_share_btn.FindById<SoundNode>("mc_sfxButtonSound");

            // Base initialization runs only after every field here has been assigned.
            base.InitializeComponents();
        }

        #endregion
    }
}
