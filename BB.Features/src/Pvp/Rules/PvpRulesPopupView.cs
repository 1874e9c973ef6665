/*
 * A paged rules popup with a bullet row, left and right arrows, skip buttons and a replay-tutorial
 * button. The constructor collects the page_ nodes, starts on the lowest page number and connects
 * both navigation components to one handler. A page request updates both components, then slides
 * the old and new pages at the same time while scene events are blocked. ShowAsync and HideAsync
 * animate the popup frame and the current page together, and the fade durations read from the
 * scene are used by the command that opens the popup.
 */
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.UI.ModelView;
using BB.Utils;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Pvp.Rules
{
    internal class PvpRulesPopupView : Popup<PvpRulesPopupResult>, IPvpRulesPopupView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly IDictionary<int, IPvpRulesPageComponent> _pages;
        private readonly IReadOnlyList<IPvpPagesNavigationComponent> _pagesNavigationComponents;

        private int _currentPageId;

        public int FadeInDurationMs { get; }
        public int FadeOutDurationMs { get; }

        public PvpRulesPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("rules");
            
            _pages = rootNode.FindIndexed<ControlNode>("page_")
                .ToDictionary(pageContainer => pageContainer.Key, pageContainer =>
                    (IPvpRulesPageComponent)new PvpRulesPageComponent(pageContainer.Value));
            
            // Min and Max throw on an empty sequence, so the scene needs at least one page_ node.
            // The arrows get these bounds, while the bullets use whatever slider_btn_ numbers
            // exist.
            var minPageId = _pages.Keys.Min();
            var maxPageId = _pages.Keys.Max();

            _currentPageId = minPageId;

            _pagesNavigationComponents = new IPvpPagesNavigationComponent[]
            {
                new PvpBulletButtonsNavigationComponent(rootNode.FindByIdAndVerify<ContainerNode>("slider")),
                new PvpArrowButtonsNavigationComponent(rootNode, minPageId, maxPageId)
            };

            foreach (var navigationComponent in _pagesNavigationComponents)
            {
                navigationComponent.PageRequested += OnPageRequested;
                // Each component is set to the first page before any request arrives, so the left
                // arrow starts hidden and the first bullet starts active.
                navigationComponent.SetActivePage(_currentPageId);
            }

            // Every node with id btn_skip closes the popup with Default, while the single
            // btn_tutorial closes it with ReplayTutorial, both through the base popup's
            // HandleCloseButton.
            rootNode.FindAllById<AbstractButtonNode>("btn_skip")
                .ForEach(b => HandleCloseButton(b, PvpRulesPopupResult.Default));
            
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_tutorial"),
                PvpRulesPopupResult.ReplayTutorial);

            var fadeControlComponents = rootNode.FindByIdAndVerify<IControlComponentHolder>("fade_states");
            // State durations from the fade_states node are cast to int, which drops any fraction.
            FadeInDurationMs = (int)fadeControlComponents.FindStateDuration("fade_in");
            FadeOutDurationMs = (int)fadeControlComponents.FindStateDuration("fade_out");
        }

        public async Task ShowAsync()
        {
            // The frame and the current page animate at the same time, and the task completes when
            // both are done.
            await Task.WhenAll(
                _popupStates.ToStateAsync("show"),
                _pages[_currentPageId].ShowAsync());
        }

        public Task HideAsync()
        {
            return Task.WhenAll(
                _popupStates.ToStateAsync("hide"),
                _pages[_currentPageId].HideAsync());
        }

        /// <summary>
        /// Declared async void because it handles an event, so exceptions from its awaits are not
        /// returned to the component that raised the event.
        /// </summary>
        private async void OnPageRequested(int pageId)
        {
            // Ignores ids with no page, which the arrows can produce at either end, and repeat
            // clicks on the page already shown.
            if (!_pages.ContainsKey(pageId) || _currentPageId == pageId)
            {
                return;
            }

            var leftPageId = _currentPageId;
            // The current id is updated before the animation is awaited, so ShowAsync, HideAsync
            // and later requests already use the target page.
            _currentPageId = pageId;

            // While the slide runs, Content.BlockEvents stays true, so no further clicks can start
            // a second transition. The using block clears the flag even if an animation task
            // fails.
            using (BlockNavigation())
            {
                // The bullets and arrows switch to the target page before the slide starts, not
                // after it ends.
                _pagesNavigationComponents.ForEach(component => component.SetActivePage(pageId));

                // Going from page 1 to page 3, page 1 hides to the left and page 3 shows from the
                // right. Going from 3 to 2, both directions flip.
                if (leftPageId < pageId)
                {
                    await Task.WhenAll(_pages[leftPageId].HideToLeftAsync(), _pages[pageId].ShowFromRightAsync());
                }
                else
                {
                    await Task.WhenAll(_pages[leftPageId].HideToRightAsync(), _pages[pageId].ShowFromLeftAsync());
                }
            }
        }

        private IDisposable BlockNavigation()
        {
            Content.BlockEvents = true;
            return new DisposableSource(() => { Content.BlockEvents = false; });
        }
    }
}
