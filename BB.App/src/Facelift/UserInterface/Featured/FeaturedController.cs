/*
 * Parent controller for the featured feature. It loads the featured configuration, creates the
 * boats controller with it, and handles the click events its children bubble up. A city click
 * becomes a postcard request for that city's Id. A deck click refreshes the deck city stats and
 * then opens the deck controller with the same configuration.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Events;
using BB.Features.Facelift.UserInterface.Featured.Common;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.App.Facelift.UserInterface.Featured
{
  internal class FeaturedController : ControllerBase
  {
    private readonly ICreateControllerCommand _createControllerCommand;
    private readonly IFeaturedConfigurationProvider _configurationProvider;

    /// <summary>
    /// Null until OnStart loads it; the deck click handling reads it.
    /// </summary>
    private FeaturedConfigurationModel _configuration;

    public FeaturedController(
      ICreateControllerCommand createControllerCommand,
      IFeaturedConfigurationProvider configurationProvider)
    {
      _createControllerCommand = createControllerCommand;
      _configurationProvider = configurationProvider;
    }

    public override bool HasFastInitialization => true;

    protected override void OnInitialize()
    {
    }

    protected override async void OnStart()
    {
      OperationResult<FeaturedConfigurationModel> operation = await _configurationProvider.GetAsync(StopToken);
      // Either condition stops here, so Result is never read from a cancelled operation.
      if (operation.IsCancelled || StopToken.IsCancellationRequested)
      {
        return;
      }

      _configuration = operation.Result;

      _createControllerCommand.CreateAndAddController<FeaturedBoatsController, FeaturedConfigurationModel>(this, _configuration);
    }

    protected override void OnStop()
    {
    }

    protected override void OnDispose()
    {
    }

    protected override bool HandleEvent(IEvent e)
    {
      if (e is FeaturedCityClickedEvent cityClickedEvent)
      {
        // The city is read as a FeaturedModel to get the Id the postcard event needs. Returning
        // true reports the event as handled, and any other event falls through to the base
        // handler.
        DispatchBubblingEvent(new ShowCityPostcardEvent(((FeaturedModel)cityClickedEvent.City).Id));
        return true;
      }

      if (e is FeaturedDeckClickedEvent)
      {
        CreateAndAddFeaturedDeckController();
        return true;
      }

      return base.HandleEvent(e);
    }

    private async void CreateAndAddFeaturedDeckController()
    {
      // Stats for the deck cities are updated first, so the deck opens with them refreshed.
      await _configurationProvider.UpdateCityStatsAsync(_configuration.DeckCities, StopToken);
      await _createControllerCommand.CreateAndAddControllerAsync<FeaturedDeckController, FeaturedConfigurationModel, Unit>(this, _configuration);
    }
  }
}
