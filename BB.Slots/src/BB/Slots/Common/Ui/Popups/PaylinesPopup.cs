/*
 * Shows the paylines popup. When it appears, it awaits the payline diagram pages from the cells
 * factory, puts them into a placeholder and pages through them with next and previous buttons.
 * Close returns Close, and Back returns ToPaytable. Dispose cancels a token source. After the
 * pages are built, OnShowed checks that token and either adopts the pages or disposes them. _pages
 * and _currentPage hold the paging state that ShowPage updates.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading;
using BB.Slots.Common.Ui.Popups.Base;

namespace BB.Slots.Common.Ui.Popups
{
    [SlotResource(SlotPackages.Popups, GraphicPath)]
    internal class PaylinesPopup : Popup<PaylinesPopupResult>, IPaylinesPopup
    {
        private const string GraphicPath = "paylines.object";

        private readonly IPaylineCellsFactory _paylineCellsFactory;
        private readonly ControlNode _spinner;
        private readonly ControlNode _nextButtonContainer;
        private readonly ControlNode _prevButtonContainer;
        private readonly ContainerNode _pagesHolder;
        /// <summary>
        /// Cancelled only in OnDispose. It is checked once the pages are built, to decide whether
        /// to keep them. It is not passed into the build.
        /// </summary>
        private readonly CancellationTokenSource _tokenSource;

        private Int32 _currentPage;
        private ContainerNode[] _pages;

        public PaylinesPopup(ContainerNode root, IHierarchicContentManager contentManager, IPaylineCellsFactory paylineCellsFactory) : base(root, contentManager)
        {
            _paylineCellsFactory = paylineCellsFactory;

            _pagesHolder = root.FindById<ContainerNode>("paylines_cont_placeholder");
            var closeButton = root.FindById<ButtonNode>("btn_close");
            var backButton = root.FindById<ButtonNode>("btn_back");
            var nextButton = root.FindById<ButtonNode>("next");
            var prevButton = root.FindById<ButtonNode>("prev");
            _spinner = root.FindById<ControlNode>("spinner");
            _nextButtonContainer = root.FindById<ControlNode>("btn_next_cont");
            _prevButtonContainer = root.FindById<ControlNode>("btn_prev_cont");

            HandleCloseButton(closeButton, PaylinesPopupResult.Close);
            HandleCloseButton(backButton, PaylinesPopupResult.ToPaytable);

            nextButton.Clicked += ShowNextPage;
            prevButton.Clicked += ShowPrevPage;

            _tokenSource = new CancellationTokenSource();
        }

        protected override async void OnShowed()
        {
            // Owns the nodes the factory creates during the build. The popup takes ownership of it
            // only if the popup is still alive; otherwise it is disposed.
            var pagesOwner = new AbstractNode(Game);
            // The placeholder's bounding size is the page size the factory divides into slots.
            var pages = await TaskUtils.Run(() => _paylineCellsFactory
                .GeneratePaylinePages(Game,
                    _pagesHolder.BoundingRect.Size(),
                    pagesOwner));

            _pages = pages;

            if (!_tokenSource.IsCancellationRequested)
            {
                AddOwnership(pagesOwner);
                foreach (var pageContainer in _pages)
                {
                    _pagesHolder.AddChild(pageContainer);
                    // All pages sit at the placeholder origin and start hidden. ShowPage makes
                    // exactly one of them visible.
                    pageContainer.TransformModel.Position = Vector2D.Zero;
                    pageContainer.Visible = false;
                }

                _spinner.ToState("hide");
                // Passing 0 for both indices hides and then reshows page 0, and sets both button
                // containers for the first page.
                ShowPage(0, 0);
            }
            else
            {
                // The popup was disposed while the pages were being built, so the owner and every
                // generated page are disposed instead of being shown.
                pagesOwner.Dispose();
                if (!_pages.IsNullOrEmpty())
                {
                    foreach (var pageContainer in _pages)
                    {
                        pageContainer.DisposeIfNotNull();
                    }
                }
            }
        }

        private void ShowNextPage()
        {
            ShowPage(_currentPage, _currentPage + 1);
        }

        private void ShowPrevPage()
        {
            ShowPage(_currentPage, _currentPage - 1);
        }

        /// <summary>
        /// Hides the old page before showing the new one, so the two can be equal. With 3 pages,
        /// moving to index 2 turns the next container "off" and the previous container "on".
        /// </summary>
        private void ShowPage(Int32 prevIndex, Int32 newIndex)
        {
            _pages[prevIndex].Visible = false;
            _prevButtonContainer.ToState(newIndex == 0 ? "off" : "on");
            _nextButtonContainer.ToState(newIndex == _pages.Length - 1 ? "off" : "on");
            _pages[newIndex].Visible = true;
            _currentPage = newIndex;
        }

        protected override void OnDispose()
        {
            _tokenSource.Cancel();
        }
    }
}
