/*
 * Drives the featured docks popup scene. The constructor looks up the scene's named child nodes
 * once, and SetTabs then lays out one button per tab and activates a tab. Activating a tab builds
 * its page indicators and shows the first page's cards. Standard tab buttons, page indicators and
 * cards are recycled through object pools. Custom-skin tabs instead use button and background
 * views registered earlier with AddCustomTab and kept in two dictionaries keyed by tab id. Clicks
 * on tabs, indicators and the scroll arrows lead to SetPage, which replaces the page view and
 * updates the indicator and arrow states. Card clicks and tab activations are reported outward
 * through events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Controllers;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.ScreenTracking;
using BB.Utils;
using ContentSystem.Scenes;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using Tab = BB.Features.FeaturedDocks.Models.Tab;

namespace BB.Features.FeaturedDocks.Views
{
    [SceneResource("builtin/hud/featured_menu", "tabs@.object")]
    [ScreenTracking("FeatureDock")]
    internal class FeaturedDocksPopup : Popup<Unit>, IFeaturedDocksPopup
    {
        /// <summary>
        /// Both events start with an empty handler, so they are raised below without a null check.
        /// </summary>
        public event Action<Item> ItemClicked = a => { };
        public event Action<int> TabActivated = a => { };

        private readonly IFeatureDocksPopupViewFactory _viewFactory;
        private readonly ObjectPool<ITabButtonView> _tabButtonViewsPool;
        private readonly ICardTemplateObjectPool _cardViewsPool;
        private readonly ObjectPool<IPageIndicatorView> _pageIndicatorViewsPool;
        private readonly RemoteResourceNode<RemoteResourceContentView> _decorationRemoteNode;
        
        private readonly IControlComponentHolder _fdStates;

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
        private IPageView _pageView;
        private Page _activePage;
        private IPageIndicatorView[] _pageIndicators;
        private ContainerNode _cardsContainer;

        /// <summary>
        /// Both dictionaries are filled together by AddCustomTab and share the same keys. Their
        /// views are not pooled: they stay owned here until they are replaced or the popup is
        /// disposed.
        /// </summary>
        private readonly Dictionary<int, ICustomTabButtonView> _customTabButtonViews = new Dictionary<int, ICustomTabButtonView>();
        private readonly Dictionary<int, ICustomTabBackgroundView> _customTabBackgroundViews = new Dictionary<int, ICustomTabBackgroundView>();

        private IContentView _lockedView;
        
        public FeaturedDocksPopup(ContainerNode rootNode, IHierarchicContentManager contentManager,
                                  IFeatureDocksPopupViewFactory viewFactory, IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager)
        {
            rootNode.Id = "featured_dock_popup";
            
            _viewFactory = viewFactory;
            
            // Tab buttons are pooled so a later SetTabs can reuse them. Only plain TabButtonView
            // instances are ever returned to this pool.
            _tabButtonViewsPool = new ObjectPool<ITabButtonView>(viewFactory.CreateTabButton, 5);

            // The card pool builds templates of each size on demand through the factory and is
            // given OnCardViewClicked as its click callback. Every page view created in SetPage
            // draws its cards from this single shared pool.
            _cardViewsPool = new CardTemplateObjectPool(
                viewFactory.CreateSmallCardTemplate,
                viewFactory.CreateMediumCardTemplate,
                viewFactory.CreateLargeCardTemplate,
                OnCardViewClicked
            );

            _pageIndicatorViewsPool = new ObjectPool<IPageIndicatorView>(viewFactory.CreatePageIndicator, 6);

            // The scene nodes are resolved by id once and cached for the popup's lifetime.
            _fdStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fd_states");
            var decorationPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("decoration_placeholder");
            _backgroundContainer = rootNode.FindByIdAndVerify<ContainerNode>("background_container");
            _buttonsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("buttons_placeholder");
            _checkboxContainer = rootNode.FindByIdAndVerify<ContainerNode>("checkbox_container");
            _btnScrollRight = rootNode.FindByIdAndVerify<ControlNode>("btn_scroll_right");
            _btnScrollLeft = rootNode.FindByIdAndVerify<ControlNode>("btn_scroll_left");
            _cardsContainerNode = rootNode.FindByIdAndVerify<ContainerNode>("cards_container");
            _cardsContainerCustom = rootNode.FindByIdAndVerify<ContainerNode>("cards_container_custom");
            _comingSoon = rootNode.FindByIdAndVerify<IControlComponentHolder>("coming_soon");
            _topFade = rootNode.FindByIdAndVerify<WidgetNode>("top_fade");


            var btnClose = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_closed");
            _popupContainer = _topFade.FindByIdAndVerify<ContainerNode>("popup_conteiner");

            var arrowLeft = _btnScrollRight.FindByIdAndVerify<AbstractButtonNode>("button_arrow");
            var arrowRight = _btnScrollLeft.FindByIdAndVerify<AbstractButtonNode>("button_arrow");
            // The decoration node loads remote content into the placeholder. Its path is set later
            // through SetDecoration.
            _decorationRemoteNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);
            decorationPlaceholder.AddChild(_decorationRemoteNode);

            // The arrays start empty so the remove helpers can loop over them safely before the
            // first SetTabs.
            _tabButtons = Array<ITabButtonView>.Empty;
            _pageIndicators = Array<IPageIndicatorView>.Empty;
            // The arrow found inside _btnScrollLeft is wired to LeftOnClicked, and the arrow
            // inside _btnScrollRight to RightOnClicked, whatever the local variable names say.
            arrowRight.Clicked += LeftOnClicked;
            arrowLeft.Clicked += RightOnClicked;
            HandleCloseButton(btnClose);
        }

        public Tab ActiveTab { get; private set; }
        
        public Task ShowDockAsync()
        {
            return _fdStates.ToStateAsync("show");
        }

        public Task HideDockAsync()
        {
            return _fdStates.ToStateAsync("hidden");
        }

        /// <summary>
        /// Tears down the previous buttons and the previous active tab's background, then builds a
        /// fresh row of buttons. A custom-skin tab must already be registered through AddCustomTab,
        /// or the dictionary lookup throws KeyNotFoundException.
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
                
                var button = tab.IsCustomSkin ? _customTabButtonViews[tab.Id] : _tabButtonViewsPool.TakeOne();
                // Gives the button a content id from its lowercased label; for example, the label
                // "Bonus" gives "button_bonus".
                button.CastTo<IContentView>().Content.Id = "button_" + tab.Label.ToLowerInvariant();

                button.SetTab(tab);

                // Centres the row of buttons: x = (placeholder width − tab count × button width) /
                // 2 + i × button width. With a 600-wide placeholder and three 150-wide buttons,
                // the buttons sit at 75, 225 and 375. Each button's own width is used, so the row
                // only lines up evenly when all buttons share one width.
                var x = (_buttonsPlaceholder.BoundingRect.Width -
                         _tabs.Length * button.CastTo<IContentView>().Content.BoundingRect.Width) / 2 +
                        i * button.CastTo<IContentView>().Content.BoundingRect.Width;
                var y = button.CastTo<IContentView>().Content.BoundingRect.Y;

                button.CastTo<IContentView>().Content.TransformModel.Position = new Vector2D(x, y);
                // This subscription is removed again in RemoveCurrentTabButtonsViews, so reused
                // pooled buttons do not collect duplicate handlers.
                button.Clicked += TabOnClicked;
                _buttonsPlaceholder.AddChild(button);
                _tabButtons[i] = button;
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
        /// Replacing an id first disposes both of the old views, so the dictionaries never hold a
        /// view that has been let go of without being disposed.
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
        /// Disposes any earlier locked view before adding the new one, so the popup container holds
        /// at most one locked view.
        /// </summary>
        public void AddLockedView(IContentView lockedView)
        {
            _popupContainer.RemoveChild(_lockedView, ComponentRemoveMode.Dispose);
            _lockedView = lockedView;
            _popupContainer.AddWithScaling(_lockedView);
        }

        /// <summary>
        /// Does nothing if SetTabs has not run yet or if no tab uses the elite layout. Otherwise it
        /// clears the tab's lock flag and frees the top fade from touch handling. It then refreshes
        /// the tab's custom button, which must be registered for that tab id, and disposes the
        /// locked view.
        /// </summary>
        public void UnlockEliteTab()
        {
            var tab = _tabs?.FirstOrDefault(t => t.IsEliteLayout);
            if (tab != null)
            {
                tab.IsLocked = false;
                _topFade.AcceptTouch = false;
                SetTopFadeDefault();
                _customTabButtonViews[tab.Id].SetTab(tab);
                _popupContainer.RemoveChild(_lockedView, ComponentRemoveMode.Dispose);
            }
        }

        /// <summary>
        /// Both bonus-tab methods act only when a tab with the Bonus icon exists.
        /// </summary>
        public void ShowBonusTabUnlocked(bool withLock)
        {
            if (TryGetBonusButton(out var bonusButton))
            {
                bonusButton.ShowTabUnlockedAnimation(withLock);
            }
        }

        public void LockBonusTab(bool withLock)
        {
            if (TryGetBonusButton(out var bonusButton))
            {
                bonusButton.SetTabLocked(withLock);
            }
        }

        /// <summary>
        /// Views are detached and returned to their pools before each pool is disposed. The custom
        /// views, which are never pooled, are disposed last.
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

        /// <summary>
        /// The custom background is taken off when the popup hides. It is added back the next time
        /// SetActiveTab runs.
        /// </summary>
        protected override void OnHid()
        {
            RemoveCurrentBackground();
            base.OnHid();
        }

        /// <summary>
        /// Callers must remove the previous custom background first, as SetTabs and TabOnClicked
        /// do. This method only adds the new one. It then marks the matching button active by id,
        /// rebuilds the page indicators from the pool, and applies the lock state. Finally it
        /// either shows the first page or, for a tab with no pages, locks both arrows and clears
        /// the page view.
        /// </summary>
        private void SetActiveTab(Tab tab)
        {
            if (tab.IsCustomSkin)
            {
                _backgroundContainer.AddChild(_customTabBackgroundViews[tab.Id]);
            }
            ActiveTab = tab;
            for (var i = 0; i < _tabs.Length; i++)
                _tabButtons[i].Active = _tabs[i].Id == ActiveTab.Id;

            RemoveCurrentPageIndicators();
            _pageIndicators = new IPageIndicatorView[ActiveTab.Pages.Length];
            for (var i = 0; i < ActiveTab.Pages.Length; i++)
            {
                var pageIndicatorView = _pageIndicatorViewsPool.TakeOne();
                pageIndicatorView.SetPage(ActiveTab.Pages[i]);
                // Indicators are centred with the same formula used for tab buttons, with the
                // checkbox container's width standing in for the placeholder width.
                var x = (_checkboxContainer.BoundingRect.Size().Width -
                         ActiveTab.Pages.Length * pageIndicatorView.CastTo<IContentView>().Content.BoundingRect.Width) / 2 +
                        i * pageIndicatorView.CastTo<IContentView>().Content.BoundingRect.Width;
                var y = pageIndicatorView.CastTo<IContentView>().Content.TransformModel.Position.Y;

                pageIndicatorView.CastTo<IContentView>().Content.TransformModel.Position = new Vector2D(x, y);
                pageIndicatorView.Clicked += PageIndicatorOnClicked;
                _checkboxContainer.AddChild(pageIndicatorView);
                _pageIndicators[i] = pageIndicatorView;
            }

            // For a locked tab, the top fade takes touches and switches to its fade state, so
            // input lands on the fade layer instead of the cards underneath.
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
            // Raised only after the buttons, indicators and page are all updated, with the id of
            // the tab passed in.
            TabActivated(tab.Id);
        }

        private void OnCardViewClicked(Item item)
        {
            ItemClicked(item);
        }

        /// <summary>
        /// Set Active Tab and Set Pages.
        /// </summary> 
        private void TabOnClicked(Tab tab)
        {
            // Must run before SetActiveTab, because RemoveCurrentBackground uses the current
            // ActiveTab to find which background to remove.
            RemoveCurrentBackground();
            SetActiveTab(tab);
        }

        /// <summary>
        /// Set Active Page and Active button of Pages or Checkboxes.
        /// </summary>
        private void PageIndicatorOnClicked(Page page)
        {
            SetPage(page);
        }

        /// <summary>
        /// Pages shift Right.
        /// </summary>
        private void RightOnClicked()
        {
            // The loop stops one short of the last page, so clicking on the last page changes
            // nothing. With pages A, B and C and B active, C is shown; with C active, the page
            // stays as it is.
            for (var i = 0; i < ActiveTab.Pages.Length - 1; i++)
            {
                if (ActiveTab.Pages[i].Id != _activePage.Id) continue;
                SetPage(ActiveTab.Pages[i + 1]);
                break;
            }
        }

        /// <summary>
        /// Pages shifts Left.
        /// </summary>
        private void LeftOnClicked()
        {
            // This mirrors RightOnClicked: the loop never reaches index 0, so clicking on the
            // first page changes nothing.
            for (var i = ActiveTab.Pages.Length - 1; i >= 1; i--)
            {
                if (ActiveTab.Pages[i].Id != _activePage.Id) continue;
                SetPage(ActiveTab.Pages[i - 1]);
                break;
            }
        }

        /// <summary>
        /// Disposes the old page view, picks the custom container for elite layouts, and builds a
        /// new page view sized to that container. It relies on _pageIndicators already matching
        /// ActiveTab.Pages, which SetActiveTab ensures. Example with three pages: at index 0 the
        /// left arrow is locked and the right arrow reset; at index 2 the right arrow is locked and
        /// the left reset; with a single page both arrows stay locked.
        /// </summary>
        private void SetPage(Page page)
        {
            RemoveCurrentPage();
            _activePage = page;

            // The container is stored so RemoveCurrentPage later removes the page view from the
            // container it was added to, even after the active tab's layout has changed.
            _cardsContainer = ActiveTab.IsEliteLayout ? _cardsContainerCustom : _cardsContainerNode;
            _pageView = _viewFactory.CreatePageView(_cardsContainer.BoundingRect.Size(),
                                                    _cardViewsPool,
                                                    _activePage.Items);
            _cardsContainer.AddChild(_pageView);
            for (var i = 0; i < ActiveTab.Pages.Length; i++)
            {
                if (ActiveTab.Pages[i].Id != _activePage.Id)
                {
                    _pageIndicators[i].Active = false;
                    continue;
                }
                _pageIndicators[i].Active = true;

                if (i == 0) SetBtnScrollLeftLocked();
                if (i == ActiveTab.Pages.Length - 1) SetBtnScrollRightLocked();

                if (ActiveTab.Pages.Length <= 1) continue;
                
                if (i < ActiveTab.Pages.Length - 1) _btnScrollRight.ToState("reset");
                if (i > 0) _btnScrollLeft.ToState("reset");
            }
        }
        
        /// <summary>
        /// Custom-skin buttons are only hidden, not returned to the pool; they stay in
        /// _customTabButtonViews for reuse.
        /// </summary>
        private void RemoveCurrentTabButtonsViews()
        {
            foreach (var view in _tabButtons)
            {
                view.Clicked -= TabOnClicked;
                _buttonsPlaceholder.RemoveChild(view, ComponentRemoveMode.Hide);
                if (view is TabButtonView)
                {
                    _tabButtonViewsPool.Return(view);
                }
            }
        }
        
        /// <summary>
        /// Uses _cardsContainer before SetPage reassigns it, so the old view is removed from its
        /// original container.
        /// </summary>
        private void RemoveCurrentPage()
        {
            if (_pageView != null)
            {
                _cardsContainer.RemoveChild(_pageView, ComponentRemoveMode.Dispose);
            }
        }
        
        private void RemoveCurrentPageIndicators()
        {
            foreach (var pageIndicatorView in _pageIndicators)
            {
                _checkboxContainer.RemoveChild(pageIndicatorView, ComponentRemoveMode.Hide);
                _pageIndicatorViewsPool.Return(pageIndicatorView);
            }
        }

        /// <summary>
        /// Only custom-skin tabs have a background here. Remove mode detaches the view without
        /// disposing it, so it can be added again when the tab is reactivated.
        /// </summary>
        private void RemoveCurrentBackground()
        {
            if (ActiveTab != null && ActiveTab.IsCustomSkin)
                _backgroundContainer.RemoveChild(_customTabBackgroundViews[ActiveTab.Id], ComponentRemoveMode.Remove);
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
        /// The index found in _tabs is used directly in _tabButtons, which SetTabs builds in the
        /// same order. The result is null when no tab has the Bonus icon.
        /// </summary>
        private bool TryGetBonusButton(out ITabButtonView bonusButton)
        {
            var bonusButtonIndex = _tabs.IndexOf(t => t.Icon == Icon.Bonus);
            bonusButton = bonusButtonIndex >= 0 ? _tabButtons[bonusButtonIndex] : null;

            return bonusButton != null;
        }
    }
}
