/*
 * A paged paytable popup with an optional second pager for payline pages. Paytable pages are
 * states named page_0, page_1 and so on of the "pages" control; the arrows step only to states
 * that exist. When shown, payline pages are generated off the main flow, added under a placeholder
 * and shown one at a time. Dispose cancels a token that OnShowed checks after generation, so late
 * pages are disposed rather than attached.
 */
using System;
using System.Threading;
using BB.Assets;
using BB.Controllers;
using BB.Logging;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Ui.Popups.Base;
using BB.Slots.Common.Views;
using BB.Utils;
using Core.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Tools;

namespace BB.Slots.Common.Ui.Popups
{
    [SlotResource(SlotPackages.Popups, "paytable_v2.object")]
    internal class PaytableV2Popup : Popup<PaytablePopupResult>, IPaytableV2Popup
    {
        /// <summary>
        /// Format for paytable page state names; index 2 gives "page_2".
        /// </summary>
        private const string PageTemplate = "page_{0}";

        private readonly IPaylineCellsFactory _paylineCellsFactory;
        private readonly IControlComponentHolder _paytablePagesControl;
        private readonly ButtonNode _prevPaytablePageButton;
        private readonly ButtonNode _nextPaytablePageButton;

        private readonly IControlComponentHolder _spinner;
        private readonly ContainerNode _paylinesContainer;
        private readonly IControlComponentHolder _prevPaylinesContainer;
        private readonly IControlComponentHolder _nextPaylinesContainer;

        /// <summary>
        /// Cancelled only in OnDispose; OnShowed reads it after the await to learn whether the
        /// popup is gone.
        /// </summary>
        private readonly CancellationTokenSource _tokenSource;
        private int _currentPaytablePage;

        /// <summary>
        /// Index of the visible payline page, meaningful only after OnShowed has filled
        /// _paylinePages.
        /// </summary>
        private int _currentPaylinePage;
        private ContainerNode[] _paylinePages;

        public PaytableV2Popup(ContainerNode rootNode,
            IHierarchicContentManager contentManager, IPaylineCellsFactory paylineCellsFactory) : base(rootNode,
            contentManager)
        {
            _paylineCellsFactory = paylineCellsFactory;

            _paytablePagesControl = rootNode.FindById<IControlComponentHolder>("pages");
            _prevPaytablePageButton = rootNode.FindById<ButtonNode>("btn_previous");
            _nextPaytablePageButton = rootNode.FindById<ButtonNode>("btn_next");

            _prevPaytablePageButton.Clicked += PrevPageButtonOnClicked;
            _nextPaytablePageButton.Clicked += NextPageButtonOnClicked;

            var returnButton = rootNode.FindById<ButtonNode>("btn_return");
            var closeButton = rootNode.FindById<ButtonNode>("btn_close");
            
            // Return and close both end the popup with the same Close result.
            HandleCloseButton(returnButton, PaytablePopupResult.Close);
            HandleCloseButton(closeButton, PaytablePopupResult.Close);

            _spinner = rootNode.FindById<IControlComponentHolder>("spinner");
            _paylinesContainer = rootNode.FindById<ContainerNode>("paylines_cont_placeholder");
            _prevPaylinesContainer = rootNode.FindById<IControlComponentHolder>("btn_prev_paylines");
            _nextPaylinesContainer = rootNode.FindById<IControlComponentHolder>("btn_next_paylines");

            var prevPaylinesPageButton = rootNode.FindById<ButtonNode>("prev_paylines");
            var nextPaylinesPageButton = rootNode.FindById<ButtonNode>("next_paylines");

            // The paylines pager buttons may be absent from the resource, so they are hooked only
            // when found.
            if (prevPaylinesPageButton != null)
            {
                prevPaylinesPageButton.Clicked += ShowPrevPaylinesPage;
            }

            if (nextPaylinesPageButton != null)
            {
                nextPaylinesPageButton.Clicked += ShowNextPaylinesPage;
            }

            _tokenSource = new CancellationTokenSource();
            // Selects page_0 and sets the arrows; if the control has no page_0, nothing changes.
            ChangePaytablePage(0);
        }

        protected override async void OnShowed()
        {
            // Without a payline placeholder the method returns early and leaves the spinner and
            // payline arrows unchanged.
            if (_paylinesContainer == null)
            {
                return;
            }

            var pagesOwner = new AbstractNode(Game);
            // Pages are generated through TaskUtils.Run for the placeholder's size with pagesOwner
            // passed in, and this method then either adopts or disposes that owner.
            var pages = await TaskUtils.Run(() => _paylineCellsFactory.GeneratePaylinePages(Game, _paylinesContainer.BoundingRect.Size(), pagesOwner));
            _paylinePages = pages;

            // True when OnDispose ran during generation; the new owner and every non-null page are
            // then disposed and nothing is attached.
            if (_tokenSource.IsCancellationRequested)
            {
                pagesOwner.Dispose();
                if (!_paylinePages.IsNullOrEmpty())
                {
                    foreach (var page in _paylinePages)
                    {
                        page.DisposeIfNotNull();
                    }
                }
            }
            else
            {
                // Hands pagesOwner to the popup through AddOwnership instead of disposing it.
                AddOwnership(pagesOwner);

                // Each page is placed at the container origin and hidden, and only the current
                // page is then shown; at least one page is needed for the index below.
                foreach (var page in _paylinePages)
                {
                    _paylinesContainer.AddChild(page);
                    page.TransformModel.Position = Vector2D.Zero;
                    page.Visible = false;
                }

                _spinner.ToState("hide");
                _currentPaylinePage = 0;
                _paylinePages[_currentPaylinePage].Visible = true;
                // The arrows go "off" at the ends: with one page both are "off", and with three
                // pages only next is "on".
                _prevPaylinesContainer.ToState(_currentPaylinePage == 0 ? "off" : "on");
                _nextPaylinesContainer.ToState(_currentPaylinePage == _paylinePages.Length - 1 ? "off" : "on");
            }
        }

        private void NextPageButtonOnClicked()
        {
            ChangePaytablePage(_currentPaytablePage + 1);
        }

        private void PrevPageButtonOnClicked()
        {
            ChangePaytablePage(_currentPaytablePage - 1);
        }

        /// <summary>
        /// An index with no matching state is ignored, which stops paging at both ends. Each arrow
        /// is "up" when a neighbouring page state exists, else "dis"; with page_0 to page_2, moving
        /// to 2 gives prev "up" and next "dis".
        /// </summary>
        private void ChangePaytablePage(int index)
        {
            var requestedState = string.Format(PageTemplate, index);
            if (_paytablePagesControl.HasState(requestedState))
            {
                _currentPaytablePage = index;
                _paytablePagesControl.ToState(requestedState);
                
                var prevState = _paytablePagesControl.HasState(string.Format(PageTemplate, index - 1)) ? "up" : "dis";
                var nextState = _paytablePagesControl.HasState(string.Format(PageTemplate, index + 1)) ? "up" : "dis";

                _prevPaytablePageButton.ToState(prevState);
                _nextPaytablePageButton.ToState(nextState);
            }
        }

        private void ShowNextPaylinesPage()
        {
            ShowPaylinesPage(_currentPaylinePage, _currentPaylinePage + 1);
        }

        private void ShowPrevPaylinesPage()
        {
            ShowPaylinesPage(_currentPaylinePage, _currentPaylinePage - 1);
        }

        /// <summary>
        /// Needs _paylinePages filled by OnShowed and does no range check here. It hides the old
        /// page, sets both arrows for the new index, then shows the new page; with four pages, next
        /// from 2 shows page 3 and turns next "off".
        /// </summary>
        private void ShowPaylinesPage(int prevIndex, int newIndex)
        {
            _paylinePages[prevIndex].Visible = false;
            _prevPaylinesContainer.ToState(newIndex == 0 ? "off" : "on");
            _nextPaylinesContainer.ToState(newIndex == _paylinePages.Length - 1 ? "off" : "on");
            _paylinePages[newIndex].Visible = true;
            _currentPaylinePage = newIndex;
        }

        /// <summary>
        /// Cancelling lets an OnShowed that is still generating dispose its pages when it resumes.
        /// </summary>
        protected override void OnDispose()
        {
            _tokenSource.Cancel();
        }
    }
}
