/*
 * Presents the sticker selection popup. It holds a paged table of stickers, rarity totals against
 * the amount required to spin, a progress meter, and spin, close and page buttons that raise
 * events or scroll. The table and its paging behavior are created here and torn down in OnDispose.
 * Setting Progress only records a new target on the frame pulse; OnFramePulsate then eases the
 * meter from the value it currently shows to that target over MaxElapsed.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ScrollBehavior;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Monosyne.Scene.Components;

namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    internal class SelectStickersPopup : Popup<bool>, ISelectStickersPopup
    {
        /// <summary>
        /// Length of one progress tween in the frame pulse's dt units.
        /// </summary>
        private const float MaxElapsed = 500;

        private readonly AbstractTextRendererNode _totalRarityText;
        private readonly AbstractTextRendererNode _totalRarity;
        private readonly AbstractTextRendererNode _titleText;
        private readonly AbstractTextRendererNode _subtitleText;
        private readonly AbstractTextRendererNode _rarityToSpinRequired;
        private readonly AbstractTextRendererNode _rarityToSpin;
        private readonly IControlComponentHolder _rarityToSpinContainer;
        private readonly ProgressBarNode _rarityMeter;
        private readonly ButtonNode _spinButton;
        private readonly ContainerNode _tableNodePlaceholder;
        private readonly TableNode _tableNode;
        private readonly ButtonNode _nextButton;
        private readonly ButtonNode _previousButton;
        private readonly IFramePulse _framePulse;
        private readonly PaginalScrollBehavior _scrollBehavior;

        /// <summary>
        /// Tween state: the start value, the value last shown and the target, all written only
        /// inside frame-pulse callbacks.
        /// </summary>
        private float _previousProgress;
        private float _currentProgress;
        private float _nextProgress;

        private float _elapsed;
        private bool _progressActive;

        public event Action CloseClicked = () => { };
        public event Action SpinClicked = () => { };

        public SelectStickersPopup(ContainerNode rootNode,
                                   IHierarchicContentManager contentManager,
                                   ScreenSettings screenSettings) : base(rootNode, contentManager)
        {
            _totalRarityText = _rootNode.FindById<AbstractTextRendererNode>("tf_stars");
            _totalRarity = _rootNode.FindById<AbstractTextRendererNode>("tf_stars_count");
            _titleText = _rootNode.FindById<AbstractTextRendererNode>("tf_title");
            _subtitleText =
                _rootNode.FindById<AbstractTextRendererNode>("tf_select");

            _rarityToSpinRequired =
                _rootNode.FindById<AbstractTextRendererNode>("txt_right");
            var container =
                _rootNode.FindById<ControlNode>("txt_left_container");
            _rarityToSpinContainer = container;
            _rarityToSpin =
                container.FindById<AbstractTextRendererNode>("tf_left");

            _rarityMeter = _rootNode.FindById<ProgressBarNode>("rarity_progress");
            _rarityMeter.Numeric.Min = 0f;
            // With the meter ranging from 0 to 1, Progress values are fractions of a full bar.
            _rarityMeter.Numeric.Max = 1f;

            _framePulse = _rarityMeter.FramePulse;
            // Subscribed for the popup's lifetime and removed in OnDispose.
            _framePulse.FramePulsate += OnFramePulsate;

            _tableNodePlaceholder =
                _rootNode.FindById<ContainerNode>("stickers");

            // The table is created in code and attached to the stickers placeholder, so this popup
            // detaches and disposes it.
            _tableNode = new TableNode(Game, default);
            _tableNodePlaceholder.AddChild(_tableNode);

            _scrollBehavior = new PaginalScrollBehavior(_framePulse,
                new Paginator(), new SwipeHandler(screenSettings.ResolutionHeight), 300);
            _tableNode.ScrollBehaviour = _scrollBehavior;

            _nextButton = _rootNode.FindById<ButtonNode>("button_right");
            _nextButton.Clicked += () => _scrollBehavior.Next();
            _previousButton = _rootNode.FindById<ButtonNode>("button_left");
            _previousButton.Clicked += () => _scrollBehavior.Previous();

            var closeButton = _rootNode.FindById<ButtonNode>("button_close");
            // Close ends the popup with false and also raises CloseClicked, while the spin button
            // below only raises SpinClicked and does not close the popup here.
            HandleCloseButton(closeButton, false);

            closeButton.Clicked += () => CloseClicked();

            _spinButton = _rootNode.FindById<ButtonNode>("spin_button_anim");
            _spinButton.Clicked += () => SpinClicked();
        }

        public void SetPage(int page)
        {
            _scrollBehavior.GoToPage(page);
        }

        public int TotalRarity
        {
            set => _totalRarity.SetText(value.ToString());
        }

        public int RarityToSpinRequired
        {
            set
            {
                _subtitleText.SetText(value.ToString());
                // For a requirement of 20, the subtitle shows "20" and the right label "/20",
                // which sits next to RarityToSpin such as "12".
                _rarityToSpinRequired.SetText($"/{value}");
            }
        }

        public long RarityToSpin
        {
            set => _rarityToSpin.SetText(value.ToString());
        }

        public float Progress
        {
            set
            {
                // Running on the frame pulse keeps these writes in step with OnFramePulsate, which
                // reads the same fields.
                Game.ExecuteOnFramePulse(() =>
                {
                    // Starting from the value currently shown lets a new target set mid-tween
                    // continue smoothly instead of jumping.
                    _previousProgress = _currentProgress;
                    _nextProgress = value;
                    _elapsed = 0f;
                    _progressActive = true;
                });
            }
        }

        public bool NavigationEnabled
        {
            set
            {
                var state = value ? "up" : "hide";
                _nextButton.ToState(state);
                _previousButton.ToState(state);
                // Hiding the buttons alone would still allow swiping, so the scroll behavior is
                // disabled as well.
                _scrollBehavior.Disabled = !value;
            }
        }

        public bool RarityToSpinExceeded
        {
            set
            {
                var state = value ? "red" : "blue";
                _rarityToSpinContainer.ToState(state);
            }
        }

        public bool SpinButtonEnabled
        {
            set
            {
                var state = value ? "up" : "default";
                _spinButton.ToState(state);
            }
        }

        public void InitializeStickersTable(IDataModel dataModel, IDataViewBinding binding, int rows, int columns)
        {
            // Cells split the placeholder evenly, and the viewport is exactly columns by rows
            // cells. For example, a 600 by 400 placeholder with 3 rows and 4 columns gives 150 by
            // about 133.3 cells.
            _tableNode.DefaultColumnWidth = _tableNodePlaceholder.BoundingRect.Width / columns;
            _tableNode.DefaultRowHeight = _tableNodePlaceholder.BoundingRect.Height / rows;
            _tableNode.ViewportSize = new Size(_tableNode.DefaultColumnWidth * columns,
                _tableNode.DefaultRowHeight * rows);
            _tableNode.Binding = binding;
            _tableNode.DataModel = dataModel;
        }

        public void InvalidateDataModel()
        {
            // Relies on InitializeStickersTable having set the data model first.
            _tableNode.DataModel.Invalidate();
        }

        protected override void OnDispose()
        {
            // Unsubscribing first means the frame pulse no longer calls into this popup once it is
            // disposed.
            _framePulse.FramePulsate -= OnFramePulsate;
            _scrollBehavior.Dispose();
            // The table is detached before it is disposed, since this popup attached it.
            _tableNodePlaceholder.RemoveChild(_tableNode);
            _tableNode.Dispose();
            base.OnDispose();
        }

        private void OnFramePulsate(float dt)
        {
            if (_progressActive)
            {
                _elapsed += dt;
                // With previous 0.2, target 0.6 and elapsed 250, pt is 0.5. Cubic ease-out maps
                // that to 0.875, so the meter shows 0.2 + 0.4 * 0.875 = 0.55.
                var pt = _elapsed / MaxElapsed;
                if (pt > 1)
                {
                    // Clamping to 1 lands exactly on the target and ends the tween.
                    pt = 1;
                    _progressActive = false;
                }

                _currentProgress = Tweeners.Cubic.EaseOut(pt, _previousProgress, _nextProgress - _previousProgress);
                _rarityMeter.Numeric.Value = _currentProgress;
            }
        }
    }
}
