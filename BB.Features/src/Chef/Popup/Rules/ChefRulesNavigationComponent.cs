/*
 * Drives the rules screen's page switching and info popups. The constructor finds the main page,
 * the indexed pages, the info popups and the buttons under the root. It wires each button to an
 * event that carries the button's index key. Callers answer those events with OpenPageAsync,
 * ClosePageAsync, ShowInfoAsync and HideInfoAsync, which play node state transitions, while
 * _currentPage tracks which page is visible.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Rules
{
    internal class ChefRulesNavigationComponent : IChefRulesNavigationComponent
    {
        public event Action<int> PageButtonClicked = _ => { };
        public event Action<int> ClosePageButtonClicked = _ => { };
        public event Action<int> InfoButtonClicked = _ => { };
        public event Action<int> CloseInfoButtonClicked = _ => { };

        private readonly Dictionary<int, ControlNode> _pages;
        private readonly Dictionary<int, ControlNode> _infoPopups;
        private readonly ControlNode _mainPage;

        /// <summary>
        /// Starts as the main page and is replaced only inside GoToPageAsync.
        /// </summary>
        private ControlNode _currentPage;

        public ChefRulesNavigationComponent(ContainerNode rootNode)
        {
            _mainPage = _currentPage = rootNode.FindByIdAndVerify<ControlNode>("main_page");
            _pages = rootNode.FindIndexed<ControlNode>("page_");
            _infoPopups = rootNode.FindIndexed<ControlNode>("info_popup_");
            // Each info popup's own close button reports that popup's key, so the keys line up
            // with the ids passed to ShowInfoAsync and HideInfoAsync.
            _infoPopups.ForEach(p =>
                p.Value.FindByIdAndVerify<AbstractButtonNode>("close_popup_btn").Clicked += () => CloseInfoButtonClicked(p.Key));
            rootNode
                .FindIndexed<AbstractButtonNode>("btn_to_page_")
                .ForEach(b => b.Value.Clicked += () => PageButtonClicked(b.Key));
            rootNode
                .FindIndexed<AbstractButtonNode>("got_it_")
                .ForEach(b => b.Value.Clicked += () => ClosePageButtonClicked(b.Key));
            rootNode
                .FindIndexed<AbstractButtonNode>("info_btn_")
                .ForEach(b => b.Value.Clicked += () => InfoButtonClicked(b.Key));
        }

        public Task OpenPageAsync(int pageId)
        {
            // pageId must be a key found under "page_"; an unknown id throws KeyNotFoundException
            // from the dictionary.
            return GoToPageAsync(_pages[pageId]);
        }

        public Task ClosePageAsync()
        {
            return GoToPageAsync(_mainPage);
        }

        public Task ShowInfoAsync(int infoPopupId)
        {
            return _infoPopups[infoPopupId].ToStateAsync("appear");
        }

        public Task HideInfoAsync(int infoPopupId)
        {
            return _infoPopups[infoPopupId].ToStateAsync("disappear");
        }

        private async Task GoToPageAsync(ControlNode page)
        {
            // The old page finishes disappearing before _currentPage changes and the new page
            // appears. Closing while already on the main page makes the main page disappear and
            // then reappear.
            await _currentPage.ToStateAsync("disappear");
            _currentPage = page;
            await _currentPage.ToStateAsync("appear");
        }
    }
}
