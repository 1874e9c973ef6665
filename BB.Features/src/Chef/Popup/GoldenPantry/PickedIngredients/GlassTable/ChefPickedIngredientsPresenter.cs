/*
 * Connects the glass-table component to the golden pantry's session data and events. SetupView
 * must come first: it builds the component over the given node, loads the session's glass-table
 * ingredient template, registers the component with the views informer and subscribes to clicks
 * and scroll events. Dispose reverses each of these steps and disposes the component. Adds and
 * removes run while ingredients are blocked, a click on a picked ingredient lowers its amount
 * through the picked-ingredients manager, and scroll start and finish are raised again as
 * aggregator events. The remaining methods delegate straight to the component.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.GoldenPantry.Infrastructure;
using Monosyne;
using Monosyne.Models;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.GlassTable;

internal class ChefPickedIngredientsPresenter : IChefPickedIngredientsPresenter
{
  private readonly Func<ContainerNode, IChefGlassTableComponent> _glassTableComponentFactory;
  private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
  private readonly ChefSession _chefSession;
  private readonly IGoldenPantryViewsInformer _goldenPantryViewsInformer;
  private readonly IChefGoldenPantryPickedIngredientsManager _ingredientsManager;
  private readonly ChefEventAggregator _chefEventAggregator;
  private IChefGlassTableComponent _glassTableComponent;

  public ChefPickedIngredientsPresenter(
    Func<ContainerNode, IChefGlassTableComponent> glassTableComponentFactory,
    IChefResourcesPathResolver chefResourcesPathResolver,
    ChefSession chefSession,
    IGoldenPantryViewsInformer goldenPantryViewsInformer,
    IChefGoldenPantryPickedIngredientsManager ingredientsManager,
    ChefEventAggregator chefEventAggregator )
  {
    _glassTableComponentFactory = glassTableComponentFactory;
    _chefResourcesPathResolver = chefResourcesPathResolver;
    _chefSession = chefSession;
    _goldenPantryViewsInformer = goldenPantryViewsInformer;
    _ingredientsManager = ingredientsManager;
    _chefEventAggregator = chefEventAggregator;
  }

  public void SetupView( ContainerNode node )
  {
    _glassTableComponent = _glassTableComponentFactory( node );
    _glassTableComponent.InitializeTemplate( _chefResourcesPathResolver.GetIngredientTemplatePath( _chefSession.Id, ChefIngredientTemplateType.GlassTable ) );
    // Dispose sets this back to null before disposing the component.
    _goldenPantryViewsInformer.GlassTable = _glassTableComponent;

    _glassTableComponent.IngredientClicked += OnIngredientClicked;
    _glassTableComponent.ScrollStarted += OnScrollStarted;
    _glassTableComponent.ScrollFinished += OnScrollFinished;
  }

  /// <summary>
  /// Unlike add and remove, a count change runs without blocking ingredients.
  /// </summary>
  public Task ChangeIngredientCountAsync( PickedIngredientModel pickedIngredient )
  {
    return _glassTableComponent.ChangeIngredientCountAsync( pickedIngredient );
  }

  public async Task AddIngredientAsync( PickedIngredientModel pickedIngredient )
  {
    // The block lifts when the await finishes or throws, because the using disposes it either way.
    using ( BlockIngredients() )
    {
      // Glass-table images are requested at medium size for this session and ingredient.
      await _glassTableComponent.AddIngredientAsync(
        pickedIngredient,
        _chefResourcesPathResolver.GetIngredientImagePath(
          _chefSession.Id,
          pickedIngredient.Ingredient.Id,
          ChefResourceSize.Medium
        ) );
    }
  }

  public async Task RemoveIngredientAsync( PickedIngredientModel pickedIngredient )
  {
    using ( BlockIngredients() )
    {
      await _glassTableComponent.RemoveIngredientAsync( pickedIngredient );
    }
  }

  public IReadOnlyList<(TransformModel Transform, string Template)> GetFlyingIngredientsData()
  {
    return _glassTableComponent.GetFlyingIngredientsData();
  }

  public Task AnimateIngredientsBeforeFlyingAsync()
  {
    return _glassTableComponent.AnimateIngredientsBeforeFlyingAsync();
  }

  public Task AnimateIngredientsCheckoutRollbackAsync()
  {
    return _glassTableComponent.AnimateIngredientsCheckoutRollbackAsync();
  }

  public Task HideFadeAsync()
  {
    return _glassTableComponent.HideFadeAsync();
  }

  public void Dispose()
  {
    // Unsubscribes the same handlers SetupView attached, so SetupView must have run before
    // Dispose.
    _glassTableComponent.IngredientClicked -= OnIngredientClicked;
    _glassTableComponent.ScrollStarted -= OnScrollStarted;
    _glassTableComponent.ScrollFinished -= OnScrollFinished;
    _goldenPantryViewsInformer.GlassTable = null;
    _glassTableComponent.Dispose();
  }

  private IDisposable BlockIngredients()
  {
    // The blocked event is raised before table events are switched off. On disposal, the unblocked
    // event is raised before table events are switched back on.
    _chefEventAggregator.GoldenPantryIngredientsBlocked.Raise();
    _glassTableComponent.BlockTableEvents( true );

    return new DisposableSource(
      () =>
      {
        _chefEventAggregator.GoldenPantryIngredientsUnblocked.Raise();
        _glassTableComponent.BlockTableEvents( false );
      }
    );
  }

  private void OnIngredientClicked( PickedIngredientModel pickedIngredient )
  {
    // A click decreases that ingredient's amount through the manager. This handler does not update
    // the table itself.
    _ingredientsManager.DecreaseIngredientAmount( pickedIngredient.Ingredient );
  }

  private void OnScrollStarted()
  {
    _chefEventAggregator.GoldenPantryGlassTableIngredientsScrollStarted.Raise();
  }

  private void OnScrollFinished()
  {
    _chefEventAggregator.GoldenPantryGlassTableIngredientsScrollFinished.Raise();
  }
}
