/*
 * Drives the set page view shared by this album's user and friend pages. The page has a sticker
 * table sized to a placeholder node, a row of set tabs, a progress bar with text, and state-driven
 * controls for the background, transition and completion effects. The constructor looks up every
 * node by id, builds the table inside its placeholder, and turns table, tab, back and close clicks
 * into the view's events. InitializeStickersTable must run before stickers are shown, because it
 * sets the cell size and the binding; SetAlbumSetData and ShowStickers then update the page for
 * the chosen set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Main.Views;
using BB.Features.Albums.Common.Layout.Main.Views.Components;
using BB.Features.Albums.Common.Layout.Set;
using BB.Features.Albums.Common.Layout.Set.Views;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Albums.BlitzysTale.Layout.Set.Views
{
    internal abstract class BlitzysTaleSetPageViewBase : AlbumSetPageViewBase, IBlitzysTaleSetPageView
    {
        private const float ProgressAnimationDuration = 160.0f;

        private readonly IAlbumBindingFactory _albumBindingFactory;

        private readonly ContainerNode _tableNodePlaceholder;
        private readonly TableNode _tableNode;

        private readonly IControlComponentHolder _backgroundControl;
        private readonly IControlComponentHolder _backgroundAnimationControl;
        private readonly IControlComponentHolder _transitionControl;
        private readonly IControlComponentHolder _completeAnimationControl;
        private readonly AbstractTextRendererNode _stickersAmountText;
        private readonly ProgressBarNode _setProgress;
        /// <summary>
        /// Set tabs keyed by the number in their node id, so a node named set_3 has key 3.
        /// Completion calls look tabs up by set id.
        /// </summary>
        private readonly Dictionary<int, SetTabView> _tabs;

        /// <summary>
        /// Shared settings for the progress tween; each SetProgressAnimation call builds a new
        /// animation from them with its own delta.
        /// </summary>
        private readonly AnimationBuilder<float> _progressAnimationBuilder;
        /// <summary>
        /// The current progress tween, or null before the first one. It is disposed when replaced
        /// and when the view is disposed.
        /// </summary>
        private Animation<float> _progressAnimation;
        /// <summary>
        /// Subtitle state control at the node where subclasses find their subtitle container, so
        /// subclasses switch its states when they set the title.
        /// </summary>
        protected readonly IControlComponentHolder SubtitleControl;

        /// <summary>
        /// Each event starts with an empty handler, so it can be invoked without a null check.
        /// </summary>
        public event Action BackClicked = () => { };
        public event Action<Index> ItemClicked = (a) => { };
        public event Action<int> TabClicked = (a) => { };

        protected BlitzysTaleSetPageViewBase(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IAlbumBindingFactory albumBindingFactory,
            Func<ContainerNode, IAlbumRecompleteComponent> albumRecompleteComponentFactory
        ) : base(rootNode, contentManager, albumRecompleteComponentFactory)
        {
            _albumBindingFactory = albumBindingFactory;

            ControlNode subTitleControl = rootNode.FindById<ControlNode>("subtitle_tf");
            SubtitleControl = subTitleControl;
            _backgroundAnimationControl = rootNode.FindById<IControlComponentHolder>("titles_bg_anim");
            _backgroundControl = rootNode.FindById<IControlComponentHolder>("bg");
            _stickersAmountText = rootNode.FindById<AbstractTextRendererNode>("tf_sticker_amount");
            _setProgress = rootNode.FindById<ProgressBarNode>("sets_progress");
            _transitionControl = rootNode.FindById<IControlComponentHolder>("transition_effect");
            _completeAnimationControl = rootNode.FindById<IControlComponentHolder>("complete_anim");

            _tableNodePlaceholder = rootNode.FindById<ContainerNode>("placeholder_stickers");
            // The table takes the placeholder's bounds. InitializeStickersTable later divides
            // those bounds to get the cell sizes.
            _tableNode = new TableNode(rootNode.Game)
            {
                BoundingRect = _tableNodePlaceholder.BoundingRect,
            };
            _tableNode.IndexTouchUp += (index) => ItemClicked.Invoke(index);
            _tableNodePlaceholder.AddChild(_tableNode);

            ContainerNode setsContainer = rootNode.FindById<ContainerNode>("sets_container");
            AbstractNode bgElement = setsContainer.FindById("bg_element");
            // Each node whose id starts with set_ followed by digits becomes a tab, and the
            // captured digits become its key.
            var tabs = setsContainer.FindByIdPatternEx<ControlNode>("^set_(?<id>\\d+)").ToArray();
            _tabs = new Dictionary<int, SetTabView>(tabs.Length);
            foreach (var (root, idMatch) in tabs)
            {
                SetTabView tab = new SetTabView(root, bgElement);

                // The pattern admits only digits, so the parse can throw only if the number
                // exceeds the int range.
                int id = int.Parse(idMatch.Groups["id"].Value);
                // id is declared inside the loop, so each tab's handler raises TabClicked with its
                // own set id.
                tab.Clicked += () => TabClicked.Invoke(id);

                // Indexer assignment means a repeated id keeps the last tab found.
                _tabs[id] = tab;
            }

            ButtonNode closeButton = rootNode.FindById<ButtonNode>("close_btn");
            closeButton.Clicked += RaiseCloseClicked;

            ButtonNode backButton = rootNode.FindById<ButtonNode>("back_btn");
            backButton.Clicked += () => BackClicked.Invoke();

            // Progress tweens are driven by the root node's frame pulse and eased with quadratic
            // in-out easing.
            IFramePulse framePulse = _rootNode.GetFramePulse();
            _progressAnimationBuilder = new AnimationBuilder<float>()
                .FramePulse(framePulse)
                .Duration(ProgressAnimationDuration)
                .Easing((float x0, float dx, float r) => Tweeners.Quad.EaseInOut(r, x0, dx));
        }

        public IDataModel StickersDataModel
        {
            set => _tableNode.DataModel = value;
        }

        /// <summary>
        /// Cell size is the placeholder size divided by the counts, so columns and rows must be
        /// positive. For example, a 600 by 200 placeholder with 6 columns and 2 rows gives 100 by
        /// 100 cells and a binding for 12 cells.
        /// </summary>
        public void InitializeStickersTable(StickerViewElementsVisualizationConfig viewConfig, int columns, int rows)
        {
            _tableNode.DefaultColumnWidth = _tableNodePlaceholder.BoundingRect.Width / columns;
            _tableNode.DefaultRowHeight = _tableNodePlaceholder.BoundingRect.Height / rows;
            Size size = new Size(_tableNode.DefaultColumnWidth, _tableNode.DefaultRowHeight);
            _tableNode.Binding = _albumBindingFactory.CreateSet(viewConfig, size, columns * rows);
        }

        /// <summary>
        /// Every call selects the tab, sets the text and sets the bar maximum. The progress tween
        /// and background fade run only for the animated appearance effect.
        /// </summary>
        public void SetAlbumSetData(SetViewModel viewModel, AppearanceEffect setAppearanceEffect)
        {
            SetTab(viewModel);
            SetProgressText(viewModel);

            if (setAppearanceEffect == AppearanceEffect.Animated)
            {
                SetProgressAnimation(viewModel);
                AnimateBackground();
            }
        }

        public void ShowStickers(SetViewModel viewModel, StickerTag tag)
        {
            // Refreshes the table's data model with the tag cast to int, so a data model must
            // already be set through StickersDataModel.
            _tableNode.DataModel.Invalidate((int)tag);

            if (tag == StickerTag.AppearAnimated)
            {
                // The control is put in default before anim, so each animated appearance starts
                // from the default state.
                _transitionControl.ToState("default");
                _transitionControl.ToState("anim");
            }

            // Reset to default on every call, then moved to win only for a completed or just
            // completed set, so an incomplete set does not keep the win effect.
            _completeAnimationControl.ToState("default");
            if (viewModel.State.In(CompletionState.JustCompleted, CompletionState.Completed))
            {
                _completeAnimationControl.ToState("win");
            }
        }

        public void SetTabCompleted(SetViewModel viewModel, bool completed)
        {
            // The dictionary indexer throws KeyNotFoundException if no tab node matched this set
            // id; ShowJustCompletedAnimation does the same.
            _tabs[viewModel.Id].Completed = completed;
        }

        public void AnimateBackground()
        {
            _backgroundAnimationControl.ToState("fade_in");
        }

        public void ShowJustCompletedAnimation(SetViewModel viewModel)
        {
            _tabs[viewModel.Id].AsJustCompleted();
        }

        public void SetProgressAnimation(SetViewModel viewModel)
        {
            // The previous tween is disposed first, so two tweens do not write the bar at once.
            _progressAnimation.DisposeIfNotNull();
            int amount = viewModel.CurrentAmount;
            // The bar tweens from 0 up to the current amount only for an incomplete set with
            // stickers. Otherwise it is set straight to the current amount.
            if (viewModel.State == CompletionState.Incomplete && amount > 0)
            {
                _progressAnimation = _progressAnimationBuilder
                    .Delta(amount)
                    .Build();
                // Each tween step writes its value straight into the bar.
                _progressAnimation.Updated += (v) =>
                {
                    _setProgress.Numeric.Value = v;
                };
                _progressAnimation.Start();
            }
            else
            {
                // Completed sets and sets with no stickers jump straight to the amount; an empty
                // set shows 0.
                _setProgress.Numeric.Value = amount;
            }
        }

        protected override void OnDispose()
        {
            _progressAnimation.DisposeIfNotNull();
            base.OnDispose();
        }

        /// <summary>
        /// The background state name is the frame colour's ToString in lower case. The text shows
        /// current over total, for example 7/12 for 7 of 12 stickers, and the total becomes the bar
        /// maximum.
        /// </summary>
        private void SetProgressText(SetViewModel viewModel)
        {
            String frameColor = viewModel.FrameColor.ToString().ToLower();
            _backgroundControl.ToState(frameColor);

            _stickersAmountText.SetText($"{viewModel.CurrentAmount}/{viewModel.TotalAmount}");
            _setProgress.Numeric.Max = viewModel.TotalAmount;
        }

        private void SetTab(SetViewModel viewModel)
        {
            // Only the tab whose key equals the set id is selected and every other tab is
            // deselected; if no key matches, all tabs are deselected.
            foreach (KeyValuePair<int, SetTabView> set in _tabs)
            {
                int setId = set.Key;
                set.Value.Selected = viewModel.Id == setId;
            }
        }

        /// <summary>
        /// Wraps one tab node with its button and the shared background node, which it uses to draw
        /// the selected tab above that background.
        /// </summary>
        private sealed class SetTabView
        {
            private readonly ControlNode _root;
            private readonly AbstractNode _background;
            private readonly ButtonNode _button;
            /// <summary>
            /// The tab's draw order as loaded, restored when the tab is deselected.
            /// </summary>
            private readonly int _drawOrder;

            public SetTabView(ControlNode root, AbstractNode background)
            {
                _root = root;
                _background = background;
                _button = root.FindById<ButtonNode>("set_btn");
                _button.Clicked += () => Clicked.Invoke();
                _drawOrder = _root.DrawOrder;
            }

            public bool Selected
            {
                set
                {
                    if (value)
                    {
                        _button.ToState("active");
                        // One above the shared background's draw order, so the selected tab is
                        // drawn in front of it.
                        _root.DrawOrder = _background.DrawOrder + 1;
                    }
                    else
                    {
                        _button.ToState("up");
                        _root.DrawOrder = _drawOrder;
                    }
                }
            }

            public bool Completed
            {
                // True shows the static win state and false returns to default; the animated win
                // state comes from AsJustCompleted.
                set => _root.ToState(value ? "win_static" : "default");
            }

            public void AsJustCompleted()
            {
                _root.ToState("win");
            }

            public event Action Clicked = () => { };
        }
    }
}
