/*
 * Desktop version of the round-players table view, with next and previous page buttons and a close
 * area. The buttons page the table component directly. Their states are refreshed from the
 * component's paging flags whenever scrolling starts or the content size changes. Every handler
 * subscribed in the constructor is removed in OnDispose before the base cleanup.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Views
{
    internal class RoundPlayersTableViewNotMobile : RoundPlayersTableViewBase
    {
        private readonly AbstractButtonNode _nextButton;

        private readonly AbstractButtonNode _previousButton;

        private readonly AbstractButtonNode _closeButton;

        public RoundPlayersTableViewNotMobile(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            ScreenSettings screenSettings)
            : base(rootNode, contentManager, screenSettings)
        {
            _nextButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_up");
            _previousButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_down");
            _closeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("tap_area");

            _nextButton.Clicked += TableComponent.ShowNextPage;
            _previousButton.Clicked += TableComponent.ShowPreviousPage;
            _closeButton.Clicked += OnCloseButtonClicked;
            TableComponent.ScrollStarted += OnScrollStarted;
            TableComponent.ContentSizeChanged += OnContentSizeChanged;
        }

        protected override void OnDispose()
        {
            _nextButton.Clicked -= TableComponent.ShowNextPage;
            _previousButton.Clicked -= TableComponent.ShowPreviousPage;
            _closeButton.Clicked -= OnCloseButtonClicked;
            TableComponent.ScrollStarted -= OnScrollStarted;
            TableComponent.ContentSizeChanged -= OnContentSizeChanged;

            base.OnDispose();
        }

        private void OnCloseButtonClicked()
        {
            // Clicks while collapsed are ignored, so the close event fires only for an expanded
            // table.
            if (Collapsed)
            {
                return;
            }

            RaiseCloseButtonClicked();
        }

        private void OnScrollStarted() => UpdateButtons();

        private void OnContentSizeChanged(Monosyne.Size _) => UpdateButtons();

        /// <summary>
        /// Each button goes to state "up" when its page exists and to "dis" otherwise. For example,
        /// after ShowFirstPage the previous button shows "dis" whenever the paginator reports no
        /// previous page.
        /// </summary>
        private void UpdateButtons()
        {
            var previousState = TableComponent.CanShowPreviousPage ? "up" : "dis";
            _previousButton.ToState(previousState);

            var nextState = TableComponent.CanShowNextPage ? "up" : "dis";
            _nextButton.ToState(nextState);
        }
    }
}
