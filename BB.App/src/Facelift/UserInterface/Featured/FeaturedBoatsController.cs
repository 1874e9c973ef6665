/*
 * Drives the featured boats strip. On start it creates and arranges the boats view, loads the
 * boats config or falls back to a default, and fills each secondary boat with a featured city.
 * Only after that does it add the view to the canvas. StopToken is checked after every await, so a
 * stop at any point leaves the remaining steps undone. Once the boats are configured, it hands the
 * view's control to a child sail controller and turns boat clicks into bubbling events for its
 * parent.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Common;
using BB.App.Facelift.UserInterface.Featured.Models;
using BB.App.Facelift.UserInterface.Featured.Views;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.ResourceConfig;
using BB.Utils;
using Core;

namespace BB.App.Facelift.UserInterface.Featured
{
  internal class FeaturedBoatsController : ControllerBase
  {
    private readonly ICreateControllerCommand _createControllerCommand;
    private readonly UserInterface.Views.IUserInterfaceViewFactory _viewFactory;
    private readonly IUserInterfaceLayoutManager _layoutManager;
    private readonly IFeaturedBoatComponentConfigurator _componentConfigurator;
    private readonly IResourceConfigLoader _resourceConfigLoader;
    private readonly IUserInterfaceAssetsPathResolver _pathResolver;

    private readonly FeaturedConfigurationModel _configuration;
    /// <summary>
    /// Set in OnStart once the view exists and cleared in OnStop. Null means there is nothing to
    /// detach.
    /// </summary>
    private IFeaturedBoatsView _view;

    public FeaturedBoatsController(
      FeaturedConfigurationModel configuration,
      ICreateControllerCommand createControllerCommand,
      UserInterface.Views.IUserInterfaceViewFactory viewFactory,
      IUserInterfaceLayoutManager layoutManager,
      IFeaturedBoatComponentConfigurator componentConfigurator,
      IResourceConfigLoader resourceConfigLoader,
      IUserInterfaceAssetsPathResolver pathResolver)
    {
      _configuration = configuration;
      _createControllerCommand = createControllerCommand;
      _viewFactory = viewFactory;
      _layoutManager = layoutManager;
      _componentConfigurator = componentConfigurator;
      _resourceConfigLoader = resourceConfigLoader;
      _pathResolver = pathResolver;
    }

    public override bool HasFastInitialization => true;

    protected override void OnInitialize()
    {
    }

    protected override async void OnStart()
    {
      CancellationToken token = StopToken;

      OperationResult<IFeaturedBoatsView> viewOperation = await _viewFactory.CreateFeaturedBoatsAsync(token);
      if (viewOperation.IsCancelled || token.IsCancellationRequested)
      {
        // A view created just before cancellation is disposed, since it was never arranged or
        // added to the canvas.
        viewOperation.DisposeIfCompleted();
        return;
      }

      _view = viewOperation.Result;
      _layoutManager.Arrange(_view);

      Task<Models.FeaturedBoatsConfig> configOperation = GetBoatsConfigAsync(token);
      // The config task is awaited until it finishes, so the UI thread is not blocked and Result
      // below no longer waits.
      await Task.WhenAny(configOperation);
      // WhenAny does not rethrow, so the task's state is checked here before Result is read.
      if (configOperation.IsCanceled || token.IsCancellationRequested)
      {
        return;
      }

      Models.FeaturedBoatsConfig boatsConfig = configOperation.Result;

      await ConfigureBoatsAsync(boatsConfig, token);
      if (token.IsCancellationRequested)
      {
        return;
      }

      _view.Control.BoatDeceleration = boatsConfig.BoatDeceleration;
      _view.Control.BoatVelocityScreenPerSecond = boatsConfig.BoatVelocityScreenPerSecond;
      _createControllerCommand.CreateAndAddController<FeaturedBoatsSailController, IFeaturedBoatsControl>(this, _view.Control);

      _view.MainBoatClicked += OnMainBoatClicked;
      _view.BoatClicked += OnBoatClicked;

      // Added last, so the view only appears after every boat and click handler is in place.
      Canvas.AddChild(_view);
    }

    protected override void OnStop()
    {
      // OnStart can return before the view is assigned, and then there is nothing to remove.
      if (_view != null)
      {
        Canvas.RemoveChild(_view);
        _view.MainBoatClicked -= OnMainBoatClicked;
        _view.BoatClicked -= OnBoatClicked;
        _view = null;
      }
    }

    protected override void OnDispose()
    {
    }

    private void OnBoatClicked(int index)
    {
      // Boat 0 is the main boat, so boat index i maps to FeaturedCities[i - 1]. For example, a
      // click on boat 3 carries city 2, which matches how ConfigureBoatsAsync fills Boats[i + 1].
      DispatchBubblingEvent(new FeaturedCityClickedEvent(_configuration.FeaturedCities[index - 1]));
    }

    private void OnMainBoatClicked()
    {
      DispatchBubblingEvent(FeaturedDeckClickedEvent.Default);
    }

    private async Task ConfigureBoatsAsync(Models.FeaturedBoatsConfig config, CancellationToken token)
    {
      // Boats after the first are paired with cities in order. With 5 cities and 4 boats, count is
      // Math.Min(5, 3) = 3, so boats 1 to 3 get cities 0 to 2 and the extra cities are ignored.
      int count = Math.Min(_configuration.FeaturedCities.Count, _view.Boats.Count - 1);
      for (int i = 0; i < count; ++i)
      {
        await _componentConfigurator.ConfigureAsync(_view.Boats[i + 1], _configuration.FeaturedCities[i], config, token);
        if (token.IsCancellationRequested)
        {
          break;
        }
      }
    }

    private Task<Models.FeaturedBoatsConfig> GetBoatsConfigAsync(CancellationToken token) =>
      _resourceConfigLoader.GetConfigOrDefaultAsync<Models.FeaturedBoatsConfig>(
        _pathResolver.GetFeaturedBoatsConfigPath(),
        Models.FeaturedBoatsConfig.Default,
        token);
  }
}
