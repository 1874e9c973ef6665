/*
 * Shared view for holiday album set pages, built over a scene graph found by node ids. The
 * constructor looks up the title, background, transition and counter nodes and places a table node
 * for stickers into a placeholder. It also turns button clicks and table touches into the view's
 * events. Applying set data writes the sticker count and background state at once. It then plays a
 * hide, swap, show sequence on the transition control for the new set.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Main.Views.Components;
using BB.Features.Albums.Common.Layout.Set.Views;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Models;
using BB.Features.Views;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;
using Monosyne.Scene.Components;
using BB.MonosyneExt;
using BB.Features.Albums.Common.Layout.Text;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Layout.Common.Views;

namespace BB.Features.Albums.Holiday.Layout.Set.Views
{
    internal abstract class HolidayAlbumSetPageViewBase : AlbumSetPageViewBase, IHolidayAlbumSetPageView
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it needs no null check even with no
        /// subscriber.
        /// </summary>
        public event Action NextClicked = () => { };
        public event Action PreviousClicked = () => { };
        public event Action BackClicked = () => { };
        public event Action<Index> ItemClicked = a => { };

        private readonly IAlbumBindingFactory _albumBindingFactory;

        private readonly ContainerNode _tableNodePlaceholder;
        private readonly TableNode _tableNode;

        private readonly IControlComponentHolder _backgroundControl;
        private readonly IControlComponentHolder _backgroundAnimationControl;
        private readonly IControlComponentHolder _setTransitionControl;
        private readonly IControlComponentHolder _setsControl;
        private readonly AbstractTextRendererNode _stickersAmountNode;

        protected readonly IControlComponentHolder TitleControl;
        protected readonly IControlComponentHolder SubtitleControl;

        protected HolidayAlbumSetPageViewBase(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IAlbumBindingFactory albumBindingFactory,
            Func<ContainerNode, IAlbumRecompleteComponent> albumRecompleteComponentFactory) :

            base(rootNode, contentManager, albumRecompleteComponentFactory)
        {
            _albumBindingFactory = albumBindingFactory;

            TitleControl = rootNode.FindById<IControlComponentHolder>("title_tf");
            SubtitleControl = rootNode.FindById<IControlComponentHolder>("subtitle_tf");

            _backgroundControl = rootNode.FindById<IControlComponentHolder>("bg");
            _backgroundAnimationControl = rootNode.FindById<IControlComponentHolder>("titles_bg_anim");

            var transitionNode = rootNode.FindById<ContainerNode>("set_transition");
            // The transition container is itself used as a control holder, and the sets holder is
            // searched inside it rather than from the root.
            _setTransitionControl = (IControlComponentHolder)transitionNode;
            _setsControl = transitionNode.FindById<IControlComponentHolder>("sets");

            _stickersAmountNode = rootNode.FindById<AbstractTextRendererNode>("tf_sticker_amount");
            _tableNodePlaceholder = rootNode.FindById<ContainerNode>("placeholder_stickers");

            // The table takes the placeholder's bounds and is added as its child. Rows and columns
            // are sized later by InitializeStickersTable.
            _tableNode = new TableNode(rootNode.Game, null)
            {
                BoundingRect = _tableNodePlaceholder.BoundingRect
            };

            _tableNode.IndexTouchUp += index => ItemClicked(index);

            _tableNodePlaceholder.AddChild(_tableNode);

            var closeButton = rootNode.FindById<ButtonNode>("close_btn");
            closeButton.Clicked += RaiseCloseClicked;

            var leftButton = rootNode.FindById<ButtonNode>("left_btn");
            leftButton.Clicked += () => PreviousClicked();

            var rightButton = rootNode.FindById<ButtonNode>("right_btn");
            rightButton.Clicked += () => NextClicked();

            var backButton = rootNode.FindById<ButtonNode>("back_btn");
            backButton.Clicked += () => BackClicked();
        }

        public IDataModel StickersDataModel
        {
            set { _tableNode.DataModel = value; }
        }

        public void InitializeStickersTable(StickerViewElementsVisualizationConfig viewConfig, int columns, int rows)
        {
            // Cells split the placeholder evenly: a 600 by 400 placeholder with 4 columns and 2
            // rows gives 150 by 200 cells, and the binding is told the page holds 8 items.
            _tableNode.DefaultColumnWidth = _tableNodePlaceholder.BoundingRect.Width / columns;
            _tableNode.DefaultRowHeight = _tableNodePlaceholder.BoundingRect.Height / rows;

            var itemSize = new Size(_tableNode.DefaultColumnWidth, _tableNode.DefaultRowHeight);
            _tableNode.Binding = _albumBindingFactory.CreateSet(viewConfig, itemSize, columns * rows);
        }

        /// <summary>
        /// The count and background change at once. The caller gets no task, so the set transition
        /// goes on by itself after the first await returns control.
        /// </summary>
        public async void SetAlbumSetData(SetViewModel viewModel, AppearanceEffect setAppearanceEffect)
        {
            SetAlbumSetProgress(viewModel);
            SetAlbumSetTitleBackground(viewModel);
            await SetAlbumSetAsync(viewModel, setAppearanceEffect);
        }

        public void ShowStickers(SetViewModel viewModel, StickerTag tag)
        {
            // The tag's numeric value is passed to the table's data model as what to invalidate.
            _tableNode.DataModel.Invalidate((int)tag);
        }

        public void ShowJustCompletedAnimation(SetViewModel viewModel)
        {
        }

        private void SetAlbumSetProgress(SetViewModel viewModel)
        {
            _stickersAmountNode.SetText($"{viewModel.CurrentAmount}/{viewModel.TotalAmount}");
        }

        private void SetAlbumSetTitleBackground(SetViewModel viewModel)
        {
            // The frame color's name, lowercased, is used as the background state, so each color
            // value needs a state of that name.
            var frameColorState = viewModel.FrameColor.ToString().ToLower();
            _backgroundControl.ToState(frameColorState);

            _backgroundAnimationControl.ToState("fade_in");
        }

        private async Task SetAlbumSetAsync(SetViewModel viewModel, AppearanceEffect appearanceEffect)
        {
            // For animated changes, the old set is hidden and awaited, the set state is swapped,
            // and the new set is shown. Otherwise both steps use the plain "item" state.
            var setHideState = appearanceEffect == AppearanceEffect.Animated ? "item_hide" : "item";
            await _setTransitionControl.ToStateAsync(setHideState);

            // Sets not InProgress use the "_win" variant: Id 3 gives "set_3" while in progress and
            // "set_3_win" otherwise.
            var setState = viewModel.State == CompletionState.InProgress
                ? $"set_{viewModel.Id}"
                : $"set_{viewModel.Id}_win";

            _setsControl.ToState(setState);

            var setShowState = appearanceEffect == AppearanceEffect.Animated ? "item_show" : "item";
            _setTransitionControl.ToState(setShowState);
        }
    }
}
