/*
 * Shows the city postcards as a paged grid of three columns and two rows, with left and right page
 * buttons and a coming-soon overlay. The constructor finds the scene nodes, pools the postcard
 * template views and sets up the table through PaginalViewBase. The base class drives the page
 * buttons through the Show/Hide overrides and reports scroll starts through OnScrollStarted.
 * Button clicks go to the base paging first and are then raised as PreviousButtonClicked or
 * NextButtonClicked for outside listeners.
 */
using System;
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Features.Infra;
using BB.Features.Inventory.CityPostcards.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;
using ButtonNode = Monosyne.Scene.V3.Widgets.ButtonNode;

namespace BB.Features.Inventory.CityPostcards.Views
{
    [SceneResource("builtin/features/inventory/inventory", "collections_container.object")]
    public sealed class CityPostcardsView : PaginalViewBase, ICityPostcardsView
    {
        /// <summary>
        /// State names that ShowComingSoon and HideComingSoon send to the coming-soon node.
        /// </summary>
        private const string COMING_SOON_STATE_MACHINE = "show";
        private const string DEFAULT_STATE_MACHINE = "defaut";

        public event Action PreviousButtonClicked = () => { };
        public event Action NextButtonClicked = () => { };

        private readonly ICommonSounds _commonSounds;

        private readonly ControlNode _buttonRight;
        private readonly ControlNode _buttonLeft;
        private readonly ControlNode _comingSoon;

        public CityPostcardsView(ContainerNode rootNode, IHierarchicContentManager contentManager, ScreenSettings screenSettings, IUiFactory uiFactory, ICommonSounds commonSounds) : base(rootNode, contentManager, screenSettings)
        {
            // Each lookup is verified by id, and the two page buttons are found under their own
            // wrapper nodes, which are kept for showing and hiding.
            var cutContainer = _rootNode.FindByIdAndVerify<ControlNode>("cut_container");
            var scrollView = cutContainer.FindByIdAndVerify<ControlNode>("cards_content");
            _buttonRight = _rootNode.FindByIdAndVerify<ControlNode>("button_right");
            _buttonLeft = _rootNode.FindByIdAndVerify<ControlNode>("button_left");
            var buttonRight = _buttonRight.FindByIdAndVerify<ButtonNode>("button");
            var buttonLeft = _buttonLeft.FindByIdAndVerify<ButtonNode>("button");
            _comingSoon = _rootNode.FindByIdAndVerify<ControlNode>("coming_soon");
            _commonSounds = commonSounds;

            buttonLeft.Clicked += OnLeftButtonClicked;
            buttonRight.Clicked += OnRightButtonClicked;

            var scrollItemCache = new PooledScrollItemCache();
            // Template views come from the UI factory through a pool created with 12, which is
            // twice the six cells of one 3×2 page.
            scrollItemCache.RegisterPool<CityPostcardTemplateView>(new ObjectPool<IScrollItem>(() => uiFactory.Create<CityPostcardTemplateView>(true), 12));

            // The scroll area is resized for 3 columns and 2 rows before it is split into cells.
            scrollView.BoundingRect = CalculatePlaceholderSize(scrollView.BoundingRect, 3, 2);

            // Cell sizes come from the resized area. For a 900×600 area, Height/2 and Width/3 both
            // give 300.
            InitializeTableNode(scrollView, new CityPostcardBinding(scrollItemCache), ResizeMode.KeepSize, ResizeMode.KeepSize, scrollView.BoundingRect.Height / 2,
                scrollView.BoundingRect.Width / 3);
        }

        public void ShowComingSoon()
        {
            _comingSoon.ToState(COMING_SOON_STATE_MACHINE);
        }

        public void HideComingSoon()
        {
            _comingSoon.ToState(DEFAULT_STATE_MACHINE);
        }

        protected override void ShowPreviousButton()
        {
            _buttonLeft.ToState("show");
        }

        protected override void HidePreviousButton()
        {
            _buttonLeft.ToState("hide");
        }

        protected override void ShowNextButton()
        {
            _buttonRight.ToState("show");
        }

        protected override void HideNextButton()
        {
            _buttonRight.ToState("hide");
        }

        /// <summary>
        /// Plays the shared scroll sound when the base reports a scroll start.
        /// </summary>
        protected override void OnScrollStarted()
        {
            _commonSounds.PlayScrollSound();
        }

        /// <summary>
        /// The base paging handler runs before the public event, so listeners are called after the
        /// base class has handled the click; the right button follows the same order.
        /// </summary>
        private void OnLeftButtonClicked()
        {
            PreviousButtonOnClicked();
            PreviousButtonClicked();
        }

        private void OnRightButtonClicked()
        {
            NextButtonOnClicked();
            NextButtonClicked();
        }
    }
}
