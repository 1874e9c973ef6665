/*
 * Shows the featured deck popup and reports completion to its parent once showing finishes. On
 * start it creates the popup, decorates it as a full-screen popup and wires subscription and popup
 * events. It then builds the custom-skin and locked tab views, picks the active tab and shows the
 * popup inside a social-login scope. Items and cards are mapped back to deck cities by item id,
 * item clicks bubble up as city click events, and an activated elite subscription unlocks the
 * bookmark tab. Handlers are detached on stop, and the popup is disposed on dispose.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Facelift.UserInterface.Featured.Deck;
using BB.Features.Facelift.UserInterface.Featured.Deck.Views;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Decoration;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.Communication.Authentication;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Analytics;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.FeaturedDocks.Factories;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.Features.FeaturedSystem;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Models;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.App.Facelift.UserInterface.Featured
{

  internal class FeaturedDeckController : ControllerWithResultBase
  {
    private readonly FeaturedConfigurationModel _configuration;
    private readonly FeaturedDockConfiguration _legacyConfiguration;
    private readonly IFeaturedDeckViewFactory _viewFactory;
    private readonly IShowPopupCommand _showPopupCommand;
    private readonly IFeaturedDocksSettings _settings;
    private readonly IViewDecorator _viewDecorator;
    private readonly IFeaturedDocksViewFactory _featuredDocksViewFactory;
    private readonly IFeatureSystemViewFactory _featureSystemViewFactory;
    private readonly IFeaturedDocksDtoCache _featuredDocksDtoCache;
    private readonly ISubscriptionFacade _subscriptionFacade;
    private readonly IFeaturedDocksAnalytics _featuredDocksAnalytics;
    private readonly IFeaturedSystemSocialLoginHandler _socialLoginHandler;
    private readonly IFeaturedDeckCardViewConfigurator _cardViewConfigurator;
    private IFeaturedDeckPopup _popup;

    public FeaturedDeckController(
      FeaturedConfigurationModel configuration,
      IFeaturedDeckViewFactory viewFactory,
      IShowPopupCommand showPopupCommand,
      IFeaturedDocksSettings settings,
      IViewDecorator viewDecorator,
      IFeaturedDocksViewFactory featuredDocksViewFactory,
      IFeatureSystemViewFactory featureSystemViewFactory,
      IFeaturedDocksDtoCache featuredDocksDtoCache,
      Func<SubscriptionType, ISubscriptionFacade> subscriptionFacadeFactory,
      IFeaturedDocksAnalytics featuredDocksAnalytics,
      IFeaturedSystemSocialLoginHandler socialLoginHandler,
      IFeaturedDeckCardViewConfigurator cardViewConfigurator)
    {
      _viewFactory = viewFactory;
      _showPopupCommand = showPopupCommand;
      _settings = settings;
      _viewDecorator = viewDecorator;
      _featuredDocksViewFactory = featuredDocksViewFactory;
      _featureSystemViewFactory = featureSystemViewFactory;
      _featuredDocksDtoCache = featuredDocksDtoCache;
      // The facade is fixed to the LuxuryEliteBookmark subscription, whose activation unlocks the
      // elite tab.
      _subscriptionFacade = subscriptionFacadeFactory(SubscriptionType.LuxuryEliteBookmark);
      _featuredDocksAnalytics = featuredDocksAnalytics;
      _socialLoginHandler = socialLoginHandler;
      _cardViewConfigurator = cardViewConfigurator;

      _configuration = configuration;
      _legacyConfiguration = configuration.Legacy;
    }

    public override bool HasFastInitialization => true;

    protected override void OnInitialize()
    {
    }

    protected override async void OnStart()
    {
      OperationResult<IFeaturedDeckPopup> operation = await _viewFactory.CreatePopupAsync(StopToken);
      // If the popup was not created or the controller is already dead, the controller ends as
      // cancelled instead of completing.
      if (operation.IsCancelled || IsControllerDead)
      {
        Cancel();
        return;
      }

      _popup = operation.Result;
      _viewDecorator.Decorate(_popup, DecorationPlace.FullScreenPopup);

      _subscriptionFacade.SubscriptionActivated += OnSubscriptionActivated;
      _popup.ItemClicked += OnItemClicked;
      _popup.TabActivated += OnTabActivated;
      _popup.PageActivated += OnPageActivated;

      await ShowFeaturedDeckAsync(StopToken);
      // Reached once ShowFeaturedDeckAsync returns, including when it returned early after
      // cancellation.
      Complete(Unit.Nothing);
    }

    protected override void OnStop()
    {
      // This handler is detached without a check. The popup handlers need the null check because
      // OnStart may stop before the popup is assigned.
      _subscriptionFacade.SubscriptionActivated -= OnSubscriptionActivated;

      if (_popup != null)
      {
        _popup.ItemClicked -= OnItemClicked;
        _popup.TabActivated -= OnTabActivated;
        _popup.PageActivated -= OnPageActivated;
      }
    }

    protected override void OnDispose()
    {
      _popup?.Dispose();
    }

    private void OnItemClicked(Item item)
    {
      FeaturedCityModel city = TranslateItemToFeaturedDeckCity(item);
      DispatchBubblingEvent(new FeaturedCityClickedEvent(city));
    }

    private void OnTabActivated(int id)
    {
      _popup.HideComingSoon();
      // The coming-soon overlay is hidden on every tab change. It is shown again only for the
      // seasonal tab, and only when that tab has no pages.
      if (id == _settings.SeasonalTabId && _legacyConfiguration.SeasonalTab.Pages.Length == 0)
      {
        _popup.ShowComingSoon();
      }

      // Reads the popup's ActiveTab, not the id argument.
      ReportIfEliteBookmarkClicked(_popup.ActiveTab);
    }

    private void OnSubscriptionActivated()
    {
      TabDto eliteTab = _featuredDocksDtoCache.BingoDockDto.tabs
        .FirstOrDefault(t => t.layoutType == TabLayoutType.Bookmark);
      // The cached DTO is updated as well, and only a tab that is still locked gets unlocked, so a
      // repeated activation does nothing.
      if (eliteTab != null && eliteTab.isLocked)
      {
        eliteTab.isLocked = false;
        _popup.UnlockEliteTab();
      }
    }

    private void OnPageActivated(IPageView view, Page page)
    {
      ConfigureCardViews(view);
    }

    private FeaturedCityModel TranslateItemToFeaturedDeckCity(Item item) =>
      _configuration.DeckCities.First(dc => item.Id == dc.CityId);

    private async Task ShowFeaturedDeckAsync(CancellationToken token)
    {
      // Custom and locked tab views are built before the tabs are set and the popup is shown.
      await CreateCustomTabAsync(token);
      if (token.IsCancellationRequested)
      {
        return;
      }

      Tab activeTab;
      // An override applies only when its tab id exists among the tabs. Checking Any first keeps
      // First below from throwing. Otherwise the configured active tab is used.
      if (_settings.IsOverrideActive &&
          _legacyConfiguration.Tabs.Any((t => t.Id == _settings.OverriddenTabId)))
      {
        activeTab = _legacyConfiguration.Tabs.First((t => t.Id == _settings.OverriddenTabId));
      }
      else
      {
        activeTab = _legacyConfiguration.ActiveTab;
      }

      _popup.SetTabs(_legacyConfiguration.Tabs, activeTab);

      // The social-login handle stays alive for the whole ShowPopupAsync call and is disposed when
      // that call completes.
      using (_socialLoginHandler.Create(LoginSource.FeaturedPopup))
      {
        var behavior = new FeaturedDeckShowingBehavior(ShowDockAsync, HideDockAsync);
        await _showPopupCommand.ShowPopupAsync(this, _popup, behavior);
      }
    }

    private void ReportIfEliteBookmarkClicked(Tab tab)
    {
      // Only elite-layout tabs are reported. A locked one counts as a locked click and an unlocked
      // one as a normal click.
      if (!tab.IsEliteLayout)
      {
        return;
      }

      if (tab.IsLocked)
      {
        _featuredDocksAnalytics.ReportEliteBookmarkLockedClick();
        return;
      }

      _featuredDocksAnalytics.ReportEliteBookmarkClick();
    }

    private async Task CreateCustomTabAsync(CancellationToken token)
    {
      foreach (Tab tab in _legacyConfiguration.Tabs)
      {
        // A tab can be both custom-skinned and locked, and then both views are added.
        if (tab.IsCustomSkin)
        {
          IOperationResult<(ICustomTabButtonView, ICustomTabBackgroundView)> operation =
            await _featuredDocksViewFactory.CreateCustomTabViewAsync(tab.SkinName, token);
          if (operation.IsCancelled)
          {
            return;
          }

          (ICustomTabButtonView buttonView, ICustomTabBackgroundView backgroundView) = operation.Result;
          // The views exist but the controller is gone, so they are disposed instead of being
          // handed to the popup.
          if (IsControllerDead)
          {
            buttonView.Dispose();
            backgroundView.Dispose();
            return;
          }

          backgroundView.SetDescription(tab.Description);
          _popup.AddCustomTab(tab.Id, buttonView, backgroundView);
        }

        if (tab.IsLocked)
        {
          IOperationResult<IContentView> operation =
            await _featureSystemViewFactory.CreateAsync(this, tab.Feature, token);
          if (operation.IsCancelled)
          {
            return;
          }

          IContentView view = operation.Result;
          // A view that completes after cancellation is disposed instead of being added.
          if (token.IsCancellationRequested)
          {
            view.Dispose();
            return;
          }

          _popup.AddLockedView(view);
        }
      }
    }

    private void ConfigureCardViews(IPageView view)
    {
      // Each card's item is matched to its deck city by id before the configurator sets the card
      // up.
      foreach (var cardView in view.Cards)
      {
        FeaturedCityModel city = TranslateItemToFeaturedDeckCity(cardView.GetItem());
        _cardViewConfigurator.Configure(cardView, city);
      }
    }

    /// <summary>
    /// Passed together with HideDockAsync to FeaturedDeckShowingBehavior, so the popup's dock show
    /// and hide run through that behavior.
    /// </summary>
    private Task ShowDockAsync()
    {
      return _popup.ShowDockAsync();
    }

    private Task HideDockAsync()
    {
      return _popup.HideDockAsync();
    }
  }
}
