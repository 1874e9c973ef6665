/*
 * Reacts to requests to open a pantry pass by sending the player to the golden pantry page. The
 * handler is subscribed on start and removed on stop, so requests outside that window are ignored.
 * Each request first waits for any running data update, then navigates only if passes are
 * available.
 */
using BB.Controllers;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.External;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.Navigation;

namespace BB.Features.Chef.Popup.Infrastructure
{
internal class ChefPantryPassRequestsController : ControllerBase
{
  public override bool HasFastInitialization
  {
    get
    {
      return true;
    }
  }
  
  public ChefPantryPassRequestsController(
    ChefSession chefSession, ChefEventAggregator chefEventAggregator, 
    IChefGoldenPantryDataProvider goldenPantryDataProvider, IChefNavigationService navigationService, 
    IChefEventProducer chefEventsProducer, IChefDataUpdateService chefDataUpdateService)
  {
    _chefSession = chefSession;
    _chefEventAggregator = chefEventAggregator;
    _goldenPantryDataProvider = goldenPantryDataProvider;
    _navigationService = navigationService;
    _chefEventsProducer = chefEventsProducer;
    this._chefDataUpdateService = chefDataUpdateService;
  }
  
  protected override void OnInitialize()
  {
  }
  
  protected override void OnStart()
  {
    _chefEventsProducer.OpenPantryPassRequested += OnOpenPantryPassRequested;
  }
  
  protected override void OnStop()
  {
    _chefEventsProducer.OpenPantryPassRequested -= OnOpenPantryPassRequested;
  }
  
  protected override void OnDispose()
  {
  }
  
  /// <summary>
  /// This handler is async void and is subscribed to the producer's event. The controller may be
  /// dead once the await returns, and the check stops the handler from acting on it.
  /// </summary>
  private async void OnOpenPantryPassRequested()
  {
    await this._chefDataUpdateService.WaitForActiveUpdateCompletedAsync();
    if (IsControllerDead)
      return;
    if (_goldenPantryDataProvider.Model.HasAvailablePantryPasses)
    {
      // A running cooking flow is terminated before the navigation call, so its terminate event is
      // raised first.
      if (_chefSession.IsCookingFlowInProgress)
      {
        _chefEventAggregator.CookingFlowTerminated.Raise();
      }
      _navigationService.NavigateToPage(ChefPage.GoldenPantry);
    }
  }

  
  private readonly ChefEventAggregator _chefEventAggregator;
  private readonly IChefGoldenPantryDataProvider _goldenPantryDataProvider;
  private readonly ChefSession _chefSession;
  private readonly IChefNavigationService _navigationService;
  private readonly IChefEventProducer _chefEventsProducer;
    private readonly IChefDataUpdateService _chefDataUpdateService;
}
}
