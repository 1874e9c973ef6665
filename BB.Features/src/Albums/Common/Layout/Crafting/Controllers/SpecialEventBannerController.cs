/*
 * Fills the crafting screen's event banner area from the crafting data's campaign. It chooses an
 * empty, regular or special banner layout and runs a countdown that drives the campaign timer. For
 * a nonzero banner feature id, it loads and binds a featured content view. OnStart sets up the
 * view synchronously and then loads the banner, keeping the loaded view and its feature id only
 * after the load completes. OnStop removes the banner and reports a close for the stored feature,
 * and OnDispose releases the countdown and the banner view.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Albums.Common.Layout.Crafting.Views;
using BB.Features.Albums.Common.Communication;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Utils;
using Core;
using Core.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Albums.Common.Layout.Crafting.Controllers
{
  internal class SpecialEventBannerController : ControllerBase
  {
    /// <summary>
    /// Feature id meaning no banner; both the setup result and the close reporting in OnStop test
    /// against it.
    /// </summary>
    private const int EmptyBannerId = 0;

    private readonly IFeaturesFetcher _featuresFetcher;
    private readonly IFeaturedSystemViewDecorator _featuredSystemViewDecorator;
    private readonly IFeaturedViewProvider _featuredViewProvider;
    private readonly IFeatureWorkflowProcessor _featureProcessor;
    private readonly ISpecialEventBannerView _view;
    private readonly CraftingDto _crafting;
    private readonly Countdown _campaignCountdown;

    private IContentView _bannerView;
    /// <summary>
    /// Stays at EmptyBannerId until a banner view loads, so OnStop reports a close only for a
    /// banner that was actually shown.
    /// </summary>
    private ulong _bannerFeatureId;

    public SpecialEventBannerController(
      Parameters parameters,
      IFeaturesFetcher featuresFetcher,
      IFeaturedSystemViewDecorator featuredSystemViewDecorator,
      IFeaturedViewProvider featuredViewProvider,
      IFeatureWorkflowProcessor featureProcessor)
    {
      _featuresFetcher = featuresFetcher;
      _featuredSystemViewDecorator = featuredSystemViewDecorator;
      _featuredViewProvider = featuredViewProvider;
      _featureProcessor = featureProcessor;

      _view = parameters.View;
      _crafting = parameters.Crafting;
      // The countdown ticks on the view's frame pulse; its Updated and Stopped events drive the
      // timer text and visibility.
      _campaignCountdown = new Countdown(_view.FramePulse, 1000f, 1000f);
    }

    public override bool HasFastInitialization => true;

    protected override void OnInitialize()
    {
    }

    protected override async void OnStart()
    {
      _campaignCountdown.Updated += OnCampaignUpdated;
      _campaignCountdown.Stopped += OnCampaignStopped;

      // Loading starts only when setup returns a nonzero feature id, and it runs under the
      // controller's StopToken.
      if(SetupSpecialEventBanner(out var bannerFeatureId))
      {
        await LoadSpecialEventBannerAsync(bannerFeatureId, StopToken);
      }
    }

    protected override void OnStop()
    {
      _campaignCountdown.Updated -= OnCampaignUpdated;
      _campaignCountdown.Stopped -= OnCampaignStopped;

      _view.RemoveSpecialBanner();

      if(_bannerFeatureId != EmptyBannerId)
      {
        _featureProcessor.ProcessClose(_bannerFeatureId, InstrumentationModel.Empty);
      }
    }
    protected override void OnDispose()
    {
      _campaignCountdown.Dispose();
      // The banner view stays null when no banner loaded, hence the null-tolerant dispose.
      _bannerView.DisposeIfNotNull();
    }

    private void OnCampaignUpdated(TimeSpan timeSpan)
    {
      _view.TimerText = timeSpan.ToWeeklyCountdown();
    }

    private void OnCampaignStopped(TimeSpan timeSpan)
    {
      _view.TimerVisible = false;
    }

    private bool SetupSpecialEventBanner(out ulong bannerFeatureId)
    {
      // The timer starts hidden and is shown only when the campaign has an active expiration;
      // without one, the countdown is stopped.
      _view.TimerVisible = false;

      if(_crafting.IsCampaignAvailable())
      {
        var campaign = _crafting.campaign;
        bannerFeatureId = campaign.banner_feature_id;

        if(_crafting.TryGetActiveCampaignExpiration(out var campaignExpiration))
        {
          _view.TimerVisible = true;
          _campaignCountdown.Start(campaignExpiration);
        }
        else
        {
          _campaignCountdown.Stop();
        }

        // Only the regular layout gets the campaign description; the banner feature id is returned
        // in both cases, so a banner can load under either layout.
        if(campaign.IsSpecialEventBannerAvailable())
        {
          _view.BannerView = BannerViewType.Special;
        }
        else
        {
          _view.BannerView = BannerViewType.Regular;
          _view.Description = campaign.description;
        }
      }
      else
      {
        bannerFeatureId = EmptyBannerId;
        _view.BannerView = BannerViewType.Empty;
      }

      return bannerFeatureId != EmptyBannerId;
    }

    private async Task LoadSpecialEventBannerAsync(ulong bannerFeatureId, CancellationToken token)
    {
      // Preparation runs through TaskUtils.Run; the fields and the view are touched only when it
      // completes.
      var bannerViewResult = await TaskUtils.Run(async () => await PrepareBannerViewAsync(bannerFeatureId, token));
      if(bannerViewResult.IsCompleted)
      {
        _bannerFeatureId = bannerFeatureId;
        _bannerView = bannerViewResult.Result;
        _view.SetSpecialBanner(_bannerView);
      }
    }

    private async Task<OperationResult<IContentView>> PrepareBannerViewAsync(ulong bannerFeatureId, CancellationToken token)
    {
      var feature = _featuresFetcher.Fetch(bannerFeatureId);
      if(feature is null)
      {
        return new OperationResult<IContentView>();
      }

      var featuredViewResult = await _featuredViewProvider.GetAsync(feature.RenderingModel, token);
      // A view that arrives after cancellation or after the controller died is disposed here
      // instead of being returned.
      if(featuredViewResult.IsCancelled || IsControllerDead)
      {
        featuredViewResult.DisposeIfCompleted();
        return new OperationResult<IContentView>();
      }

      var bannerView = featuredViewResult.Result;

      var decorationResult = await _featuredSystemViewDecorator.BindContentAsync(
        bannerView,
        feature,
        this,
        StopToken,
        new FeatureComponentsBinderParameters()
      );
      // A cancelled binding or a cancelled passed token also disposes the view and returns an
      // empty result.
      if(decorationResult.IsCancelled || token.IsCancellationRequested)
      {
        bannerView.Dispose();
        return new OperationResult<IContentView>();
      }

      // The impression is recorded only once the view is fully bound.
      _featureProcessor.ProcessImpression(feature.ImpressionModel);

      return new OperationResult<IContentView>(bannerView);
    }

    /// <summary>
    /// Holds the view to fill and the crafting data that carries the campaign.
    /// </summary>
    internal class Parameters
    {
      public readonly ISpecialEventBannerView View;
      public readonly CraftingDto Crafting;

      public Parameters(ISpecialEventBannerView view, CraftingDto crafting)
      {
        View = view;
        Crafting = crafting;
      }
    }
  }
}
