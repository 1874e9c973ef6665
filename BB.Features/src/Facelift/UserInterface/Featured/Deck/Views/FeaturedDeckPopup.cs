/*
 * Builds and drives the featured-deck popup: tab buttons along the top, page indicators
 * underneath, a page of item cards, left/right scroll arrows, decoration, a coming-soon state and
 * an optional locked overlay. SetTabs is the entry point: it lays out the tab buttons and calls
 * SetActiveTab, which rebuilds the indicators, sets the locked fade and shows the first page
 * through SetPage. Tab buttons, cards and page indicators come from pools and go back to them when
 * replaced. Custom-skinned tabs use views registered earlier by AddCustomTab, keyed by tab id.
 * User actions surface through the ItemClicked, TabActivated and PageActivated events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Controllers;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.ScreenTracking;
using BB.UI;
using Core.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Utils;

namespace BB.Features.Facelift.UserInterface.Featured.Deck.Views
{
    [ScreenTracking("FeatureDock")]
    internal class FeaturedDeckPopup : Popup<Unit>, IFeaturedDeckPopup
    {
        /// <summary>
        /// Events start with no-op handlers, so they can be raised when nothing has subscribed.
        /// </summary>
        public event Action<Item> ItemClicked = _ => { };
        public event Action<int> TabActivated = _ => { };
        public event Action<IPageView, Page> PageActivated = (a, b) => { };

        private readonly ObjectPool<ITabButtonView> _tabButtonViewsPool;
        private readonly ICardTemplateObjectPool _cardViewsPool;
        private readonly ObjectPool<IPageIndicatorView> _pageIndicatorViewsPool;
        private readonly RemoteResourceNode<RemoteResourceContentView> _decorationRemoteNode;
        private readonly IFeaturedDeckViewFactory _viewFactory;
        private readonly IControlComponentHolder _fdStates;
        /// <summary>
        /// Custom tab views are stored by tab id. SetTabs, SetActiveTab, UnlockEliteTab and
        /// RemoveCurrentBackground look them up directly, so a custom-skin tab must be registered
        /// here before it is shown.
        /// </summary>
        private readonly Dictionary<int, ICustomTabButtonView> _customTabButtonViews = new Dictionary<int, ICustomTabButtonView>();
        private readonly Dictionary<int, ICustomTabBackgroundView> _customTabBackgroundViews = new Dictionary<int, ICustomTabBackgroundView>();
        private readonly ContainerNode _backgroundContainer;
        private readonly ContainerNode _buttonsPlaceholder;
        private readonly ContainerNode _checkboxContainer;
        private readonly ControlNode _btnScrollRight;
        private readonly ControlNode _btnScrollLeft;
        private readonly ContainerNode _cardsContainerNode;
        private readonly ContainerNode _cardsContainerCustom;
        private readonly IControlComponentHolder _comingSoon;
        private readonly WidgetNode _topFade;
        private readonly ContainerNode _popupContainer;
        private Tab[] _tabs;
        private ITabButtonView[] _tabButtons;
        /// <summary>
        /// The page whose cards are displayed. The scroll handlers find it in ActiveTab.Pages by
        /// Id.
        /// </summary>
        private Page _activePage;
        private IPageIndicatorView[] _pageIndicators;
        /// <summary>
        /// The container the current page was added to (normal or elite layout), kept so
        /// RemoveCurrentPage detaches the page from the right parent.
        /// </summary>
        private ContainerNode _cardsContainer;
        private IContentView _lockedView;

        public Tab ActiveTab { get; private set; }
        public IPageView CurrentPage { get; private set; }

        public FeaturedDeckPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IFeaturedDeckViewFactory viewFactory, IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager)
        {
            _viewFactory = viewFactory;
            rootNode.Id = "featured_dock_popup";

            // Buttons, cards and indicators are pooled because every tab or page switch rebuilds
            // them.
            _tabButtonViewsPool = new ObjectPool<ITabButtonView>(viewFactory.CreateTabButton, 5);
            _cardViewsPool = new CardTemplateObjectPool(viewFactory.CreateSmallCardTemplate, viewFactory.CreateMediumCardTemplate, viewFactory.CreateLargeCardTemplate, OnCardViewClicked);
            _pageIndicatorViewsPool = new ObjectPool<IPageIndicatorView>(viewFactory.CreatePageIndicator, 6);

            _fdStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fd_states");
            var decorationContainer = rootNode.FindByIdAndVerify<ContainerNode>("decoration_placeholder");
            _backgroundContainer = rootNode.FindByIdAndVerify<ContainerNode>("background_container");
            _buttonsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("buttons_placeholder");
            _checkboxContainer = rootNode.FindByIdAndVerify<ContainerNode>("checkbox_container");
            _btnScrollRight = rootNode.FindByIdAndVerify<ControlNode>("btn_scroll_right");
            _btnScrollLeft = rootNode.FindByIdAndVerify<ControlNode>("btn_scroll_left");
            _cardsContainerNode = rootNode.FindByIdAndVerify<ContainerNode>("cards_container");
            _cardsContainerCustom = rootNode.FindByIdAndVerify<ContainerNode>("cards_container_custom");
            _comingSoon = rootNode.FindByIdAndVerify<IControlComponentHolder>("coming_soon");
            _topFade = rootNode.FindByIdAndVerify<WidgetNode>("top_fade");
            var btnClosed = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_closed");
            _popupContainer = _topFade.FindByIdAndVerify<ContainerNode>("popup_conteiner");

            var rightContainer = _btnScrollRight.FindByIdAndVerify<AbstractButtonNode>("button_arrow");
            var leftContainer = _btnScrollLeft.FindByIdAndVerify<AbstractButtonNode>("button_arrow");

            _decorationRemoteNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);
            decorationContainer.AddChild(_decorationRemoteNode);

            // Empty arrays let the first SetTabs and SetActiveTab run their remove loops without
            // null checks.
            _tabButtons = Core.Utils.Array<ITabButtonView>.Empty;
            _pageIndicators = Core.Utils.Array<IPageIndicatorView>.Empty;

            leftContainer.Clicked += OnLeftClicked;
            rightContainer.Clicked += OnRightClicked;

            HandleCloseButton(btnClosed);
        }

        public Task ShowDockAsync()
        {
            return _fdStates.ToStateAsync("show");
        }

        public Task HideDockAsync()
        {
            return _fdStates.ToStateAsync("hidden");
        }

        /// <summary>
        /// Replaces any previous tab buttons and background, then lays the new buttons out side by
        /// side, centred in the placeholder. It finishes by activating activeTab.
        /// </summary>
        public void SetTabs(Tab[] tabs, Tab activeTab)
        {
            RemoveCurrentTabButtonsViews();
            RemoveCurrentBackground();

            _tabs = tabs;
            _tabButtons = new ITabButtonView[_tabs.Length];

            for (var i = 0; i < _tabs.Length; i++)
            {
                var tab = _tabs[i];
                // A custom-skin tab reuses its registered button, so a missing registration throws
                // KeyNotFoundException here.
                var tabButtonView = !tab.IsCustomSkin ? _tabButtonViewsPool.TakeOne() : _customTabButtonViews[tab.Id];
                tabButtonView.Content.Id = "button_" + tab.Label.ToLowerInvariant();
                tabButtonView.SetTab(tab);

                // This centres the row of buttons. With a placeholder 600 wide, 3 tabs and buttons
                // 150 wide, the left margin is (600 - 450) / 2 = 75, giving x = 75, 225, 375.
                var xCoordinate = (_buttonsPlaceholder.BoundingRect.Width - _tabs.Length * tabButtonView.Content.BoundingRect.Width) / 2 + i * tabButtonView.Content.BoundingRect.Width;
                var yCoordinate = tabButtonView.Content.BoundingRect.Y;

                tabButtonView.Content.TransformModel.Position = new Vector2D(xCoordinate, yCoordinate);
                tabButtonView.Clicked += OnTabClicked;

                _buttonsPlaceholder.AddChild(tabButtonView);
                _tabButtons[i] = tabButtonView;
            }

            SetActiveTab(activeTab);
        }

        public void ShowComingSoon()
        {
            _comingSoon.ToState("show");
        }

        public void HideComingSoon()
        {
            _comingSoon.ToState("defaut");
        }

        public void SetDecoration(string path)
        {
            _decorationRemoteNode.Path = path;
        }

        /// <summary>
        /// Registering an id a second time disposes both previously stored views before replacing
        /// them, so one id never holds two live views.
        /// </summary>
        public void AddCustomTab(int tabId, ICustomTabButtonView buttonView, ICustomTabBackgroundView backgroundView)
        {
            if (_customTabButtonViews.ContainsKey(tabId))
            {
                _customTabButtonViews[tabId].Dispose();
                _customTabBackgroundViews[tabId].Dispose();
                _customTabButtonViews[tabId] = buttonView;
                _customTabBackgroundViews[tabId] = backgroundView;
            }
            else
            {
                _customTabButtonViews.Add(tabId, buttonView);
                _customTabBackgroundViews.Add(tabId, backgroundView);
            }
        }

        /// <summary>
        /// Disposes any previous locked overlay before adding the new one, scaled to fit inside the
        /// popup container.
        /// </summary>
        public void AddLockedView(IContentView lockedView)
        {
            _popupContainer.RemoveChild(_lockedView, ComponentRemoveMode.Dispose);
            _lockedView = lockedView;
            _popupContainer.AddWithScaling(_lockedView, StretchMode.FitInside);
        }

        /// <summary>
        /// Acts only on the first elite-layout tab. If there are no tabs or no elite tab, nothing
        /// happens. It clears the lock, switches the touch-taking fade back to default, refreshes
        /// the tab's custom button and disposes the locked overlay.
        /// </summary>
        public void UnlockEliteTab()
        {
            _tabs?.FirstOrDefault(t => t.IsEliteLayout)?.Apply(a =>
            {
                a.IsLocked = false;
                _topFade.AcceptTouch = false;
                SetTopFadeDefault();
                _customTabButtonViews[a.Id].SetTab(a);
                _popupContainer.RemoveChild(_lockedView, ComponentRemoveMode.Dispose);
            });
        }

        public void ShowBonusTabUnlocked(bool withLock)
        {
            if (TryGetBonusButton(out var bonusButton))
                bonusButton.ShowTabUnlockedAnimation(withLock);
        }

        public void LockBonusTab(bool withLock)
        {
            if (TryGetBonusButton(out var bonusButton))
                bonusButton.SetTabLocked(withLock);
        }

        /// <summary>
        /// Views are detached and returned before each pool is disposed. Custom views are disposed
        /// last because they are not pooled.
        /// </summary>
        protected override void OnDispose()
        {
            RemoveCurrentTabButtonsViews();
            _tabButtonViewsPool.Dispose();

            RemoveCurrentPage();
            _cardViewsPool.Dispose();

            RemoveCurrentPageIndicators();
            _pageIndicatorViewsPool.Dispose();

            RemoveCurrentBackground();
            _customTabButtonViews.ForEach(v => v.Value.Dispose());
            _customTabBackgroundViews.ForEach(v => v.Value.Dispose());
        }

        protected override void OnHid()
        {
            RemoveCurrentBackground();
            base.OnHid();
        }

        /// <summary>
        /// This does not remove the previous tab's background; OnTabClicked and SetTabs do that
        /// before calling here.
        /// </summary>
        private void SetActiveTab(Tab tab)
        {
            if (tab.IsCustomSkin)
            {
                _backgroundContainer.AddChild(_customTabBackgroundViews[tab.Id]);
            }

            ActiveTab = tab;

            for (var i = 0; i < _tabs.Length; i++)
            {
                // Exactly the buttons whose tab Id equals the active tab's Id are marked active.
                _tabButtons[i].Active = _tabs[i].Id == ActiveTab.Id;
            }

            RemoveCurrentPageIndicators();
            // Indicators are rebuilt from the pool for every tab switch, one per page, and centred
            // the same way as the tab buttons.
            _pageIndicators = new IPageIndicatorView[ActiveTab.Pages.Length];

            for (var i = 0; i < ActiveTab.Pages.Length; i++)
            {
                var pageIndicator = _pageIndicatorViewsPool.TakeOne();
                pageIndicator.SetPage(ActiveTab.Pages[i]);

                var xCoordinate = (_checkboxContainer.BoundingRect.Size().Width - ActiveTab.Pages.Length * pageIndicator.Content.BoundingRect.Width) / 2 + i * pageIndicator.Content.BoundingRect.Width;
                var yCoordinate = pageIndicator.Content.TransformModel.Position.Y;

                pageIndicator.Content.TransformModel.Position = new Vector2D(xCoordinate, yCoordinate);
                pageIndicator.Clicked += OnPageIndicatorClicked;

                _checkboxContainer.AddChild(pageIndicator);
                _pageIndicators[i] = pageIndicator;
            }

            // On a locked tab the fade takes touches and enters its "fade" state. Otherwise it
            // stops taking touches and returns to default.
            if (tab.IsLocked)
            {
                _topFade.AcceptTouch = true;
                _topFade.ToState("fade");
            }
            else
            {
                _topFade.AcceptTouch = false;
                SetTopFadeDefault();
            }

            // A tab with no pages shows no page, and both scroll arrows are locked.
            if (ActiveTab.HasPages)
            {
                SetPage(ActiveTab.FirstPage);
            }
            else
            {
                SetBtnScrollLeftLocked();
                SetBtnScrollRightLocked();
                RemoveCurrentPage();
            }

            this.Apply(_ => TabActivated(tab.Id));
        }

        private void OnCardViewClicked(Item item)
        {
            this.Apply(_ => ItemClicked(item));
        }

        /// <summary>
        /// The old tab's custom background must go before SetActiveTab switches ActiveTab, because
        /// RemoveCurrentBackground looks it up through ActiveTab.
        /// </summary>
        private void OnTabClicked(Tab tab)
        {
            RemoveCurrentBackground();
            SetActiveTab(tab);
        }

        private void OnPageIndicatorClicked(Page page)
        {
            SetPage(page);
        }

        /// <summary>
        /// The loop stops one short of the end, so the last page has no successor. For 3 pages with
        /// the active page at index 1, page 2 is shown. If the active page is not found, nothing
        /// happens.
        /// </summary>
        private void OnRightClicked()
        {
            for (var i = 0; i < ActiveTab.Pages.Length - 1; i++)
            {
                if (ActiveTab.Pages[i].Id == _activePage.Id)
                {
                    SetPage(ActiveTab.Pages[i + 1]);
                    return;
                }
            }
        }

        /// <summary>
        /// The mirror of OnRightClicked: it scans down to index 1, so the first page has no
        /// predecessor.
        /// </summary>
        private void OnLeftClicked()
        {
            for (var i = ActiveTab.Pages.Length - 1; i >= 1; i--)
            {
                if (ActiveTab.Pages[i].Id == _activePage.Id)
                {
                    SetPage(ActiveTab.Pages[i - 1]);
                    return;
                }
            }
        }

        /// <summary>
        /// Disposes the previous page view and builds a fresh one from the item list, using the
        /// card pool. Elite-layout tabs render into the custom container.
        /// </summary>
        private void SetPage(Page page)
        {
            RemoveCurrentPage();

            _activePage = page;
            _cardsContainer = ActiveTab.IsEliteLayout ? _cardsContainerCustom : _cardsContainerNode;
            CurrentPage = _viewFactory.CreatePageView(_cardsContainer.BoundingRect.Size(), _cardViewsPool, _activePage.Items);
            _cardsContainer.AddChild(CurrentPage);

            // Marks only the matching indicator active and sets the arrows from its position. The
            // first page locks left, the last locks right, and on a multi-page tab the other arrow
            // is reset. A single page therefore locks both.
            for (var i = 0; i < ActiveTab.Pages.Length; i++)
            {
                if (ActiveTab.Pages[i].Id == _activePage.Id)
                {
                    _pageIndicators[i].Active = true;
                    if (i == 0)
                    {
                        SetBtnScrollLeftLocked();
                    }
                    if (i == ActiveTab.Pages.Length - 1)
                    {
                        SetBtnScrollRightLocked();
                    }

                    if (ActiveTab.Pages.Length > 1)
                    {
                        if (i < ActiveTab.Pages.Length - 1)
                        {
                            _btnScrollRight.ToState("reset");
                        }

                        if (i > 0)
                        {
                            _btnScrollLeft.ToState("reset");
                        }
                    }
                }
                else
                {
                    _pageIndicators[i].Active = false;
                }
            }

            this.Apply(_ => PageActivated(CurrentPage, _activePage));
        }

        /// <summary>
        /// Only TabButtonView instances go back to the pool. Other views are detached with
        /// ComponentRemoveMode.None and are not disposed here.
        /// </summary>
        private void RemoveCurrentTabButtonsViews()
        {
            foreach (var button in _tabButtons)
            {
                button.Clicked -= OnTabClicked;
                _buttonsPlaceholder.RemoveChild(button, ComponentRemoveMode.None);

                if (button is TabButtonView)
                {
                    _tabButtonViewsPool.Return(button);
                }
            }
        }

        /// <summary>
        /// The page view is disposed rather than pooled. The cards it took from the pool are
        /// handled by the page view itself.
        /// </summary>
        private void RemoveCurrentPage()
        {
            if (CurrentPage != null)
            {
                _cardsContainer.RemoveChild(CurrentPage, ComponentRemoveMode.Dispose);
            }
        }

        private void RemoveCurrentPageIndicators()
        {
            foreach (var indicator in _pageIndicators)
            {
                indicator.Clicked -= OnPageIndicatorClicked;
                _checkboxContainer.RemoveChild(indicator, ComponentRemoveMode.None);
                _pageIndicatorViewsPool.Return(indicator);
            }
        }

        /// <summary>
        /// The custom background is unloaded from its container but stays in the dictionary for the
        /// next activation of that tab.
        /// </summary>
        private void RemoveCurrentBackground()
        {
            if (ActiveTab != null && ActiveTab.IsCustomSkin)
            {
                _backgroundContainer.RemoveChild(_customTabBackgroundViews[ActiveTab.Id], ComponentRemoveMode.Unload);
            }
        }

        private void SetBtnScrollRightLocked()
        {
            _btnScrollRight.ToState("locked");
        }

        private void SetBtnScrollLeftLocked()
        {
            _btnScrollLeft.ToState("locked");
        }

        private void SetTopFadeDefault()
        {
            _topFade.ToState("default");
        }

        /// <summary>
        /// Finds the first tab with the bonus icon. A negative index means there is none, and the
        /// out value is null.
        /// </summary>
        private bool TryGetBonusButton(out ITabButtonView bonusButton)
        {
            var index = _tabs.IndexOf(t => t.Icon == Icon.Bonus);
            bonusButton = index >= 0 ? _tabButtons[index] : null;
            return bonusButton != null;
        }
    }
}
