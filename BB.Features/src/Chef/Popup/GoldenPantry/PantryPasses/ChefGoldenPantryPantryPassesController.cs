/*
 * Drives the golden pantry's pantry-pass tooltip. It builds view models for the active passes and
 * an optional benefit pass from the data provider's model, sorts them and hands them to a tooltip
 * component created over the controller's canvas. The tooltip opens when the golden pantry page is
 * shown, and the button click toggles it. OnInitialize must run before OnStart, because OnStart
 * sorts into and subscribes to the component that OnInitialize creates. OnStop undoes both
 * subscriptions and OnDispose disposes the component.
 */
using System;
using System.Linq;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Pantry.PantryPasses;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.GoldenPantry.PantryPasses;

internal class ChefGoldenPantryPantryPassesController : ControllerBase
{
  private readonly ChefSession _chefSession;
  private readonly Func<ContainerNode, IChefGoldenPantryPantryPassesTooltipComponent> _tooltipComponentFunc;
  private readonly IChefResourcesPathResolver _pathResolver;
  private readonly IChefGoldenPantryDataProvider _chefGoldenPantryDataProvider;
  private readonly ChefEventAggregator _eventAggregator;
  private IChefGoldenPantryPantryPassesTooltipComponent _tooltipComponent;

  private ChefPantryPassViewModel[] _pantryPasses;
  private ChefPantryPassBenefitViewModel _benefitPantryPass;

  private ChefGoldenPantryModel Model => _chefGoldenPantryDataProvider.Model;

  public ChefGoldenPantryPantryPassesController(
    ChefSession chefSession,
    Func<ContainerNode, IChefGoldenPantryPantryPassesTooltipComponent> tooltipComponentFunc,
    IChefResourcesPathResolver pathResolver,
    IChefGoldenPantryDataProvider chefGoldenPantryDataProvider,
    ChefEventAggregator eventAggregator )
  {
    _chefSession = chefSession;
    _tooltipComponentFunc = tooltipComponentFunc;
    _pathResolver = pathResolver;
    _chefGoldenPantryDataProvider = chefGoldenPantryDataProvider;
    _eventAggregator = eventAggregator;
  }

  protected override void OnInitialize()
  {
    // The factory receives Canvas, so the component is built over this controller's own node tree.
    _tooltipComponent = _tooltipComponentFunc( Canvas );
    _tooltipComponent.InitializeTemplate( _pathResolver.GetGoldenPantryPantryPassViewPath( _chefSession.Id ) );
  }

  protected override void OnStart()
  {
    _pantryPasses = Model.PantryPasses
     .Where( p => p.IsActive )
     .Select( pp => new ChefPantryPassViewModel( pp ) )
     .ToArray();
    // ?? binds tighter than ?:, so a null benefit and an inactive one both give null, and the
    // tooltip then gets no benefit row.
    _benefitPantryPass = Model.PantryPassBenefit?.IsActive ?? false ? new ChefPantryPassBenefitViewModel( Model.PantryPassBenefit ) : null;

    SortAndUpdatePantryPasses();

    _eventAggregator.GoldenPantryPageShown.Subscribe( OnPageShown );
    _tooltipComponent.ButtonClicked += OnButtonClicked;
  }

  protected override void OnStop()
  {
    _eventAggregator.GoldenPantryPageShown.Unsubscribe( OnPageShown );
    _tooltipComponent.ButtonClicked -= OnButtonClicked;
  }

  protected override void OnDispose()
  {
    _tooltipComponent.Dispose();
  }

  private void OnButtonClicked()
  {
    // A click while the tooltip is open only closes it.
    if ( _tooltipComponent.IsTooltipShown )
    {
      _tooltipComponent.HideTooltip();

      return;
    }

    // OnStart kept only active passes. If the first entry has since become inactive, the array is
    // re-sorted and pushed to the tooltip again before it shows; otherwise the current order is
    // reused.
    if ( _pantryPasses.Length > 0 && !_pantryPasses[ 0 ].PantryPass.IsActive )
    {
      SortAndUpdatePantryPasses();
    }

    _tooltipComponent.ShowTooltip();
  }

  private void SortAndUpdatePantryPasses()
  {
    Array.Sort( _pantryPasses );
    _tooltipComponent.SetPantryPasses( _pantryPasses, _benefitPantryPass );
  }

  private void OnPageShown()
  {
    _tooltipComponent.ShowTooltip();
  }
}
