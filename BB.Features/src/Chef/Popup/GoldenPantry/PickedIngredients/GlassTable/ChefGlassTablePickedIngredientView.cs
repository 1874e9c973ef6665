/*
 * Scroll-item view for one picked ingredient on the glass table. It shows the image, rarity,
 * amount, tradability, signature and exclusive flag, and plays button-state animations for
 * showing, hiding, count changes, checkout and the tutorial. Images are RemoteResourceNode
 * instances kept in a dictionary shared through WithIngredientsCache and keyed by image path, so a
 * loaded node is reused rather than recreated. Show and hide calls record visibility in the view
 * model's IsShown, which SetData reads to restore the right state when the view is rebound. The
 * minus button forwards to the view model's DoClick.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Popup.Common.Components;
using BB.Features.Chef.Popup.GoldenPantry.Common;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using RemoteResourceContentView=BB.Features.Resources.Remote.RemoteResourceContentView;
using System;

namespace BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.GlassTable;

internal class ChefGlassTablePickedIngredientView
  : BB.Assets.UiControl
    , IDataView<PickedIngredientViewModel>
    , IScrollItem
    , IGoldenPantryTutorialIngredientView
{
  private readonly IRemoteResourceLoader _loader;
  private readonly ContainerNode _ingredientPlaceholder;
  private readonly AmountIndicator _amount;
  private readonly RarityIndicator _rarity;
  private readonly TradingIndicator _trading;
  private readonly IChefIngredientSignatureComponent _signatureComponent;
  private readonly FlagIndicator _exclusiveFlag;
  private readonly IControlComponentHolder _buttonStates;
  private readonly IReadOnlyList<AbstractNode> _layers;
  private readonly IDisposable _layersDisposable;
  private PickedIngredientViewModel _model;
  /// <summary>
  /// Must be set through WithIngredientsCache before the first SetData, because SetIngredientImage
  /// reads it without a null check.
  /// </summary>
  private Dictionary<string, RemoteResourceNode<RemoteResourceContentView>> _ingredientsCache;
  private RemoteResourceNode<RemoteResourceContentView> _ingredient;

  public ChefGlassTablePickedIngredientView(
    ContainerNode rootNode,
    IHierarchicContentManager contentManager,
    IRemoteResourceLoader loader,
    Func<AbstractNode, IChefIngredientSignatureComponent> signatureComponentFactory )
    : base(
      rootNode,
      contentManager
    )
  {
    _loader = loader;
    _ingredientPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>( "ingredient_plc" );
    _amount = new AmountIndicator( rootNode, "tf_num" );
    _rarity = new RarityIndicator( rootNode, "rarity" );
    _trading = new TradingIndicator( rootNode, "tradable" );
    _signatureComponent = signatureComponentFactory( rootNode );
    _exclusiveFlag = new FlagIndicator( rootNode, "exclusive" );
    _buttonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>( "button_ingredients" );
    TutorialTooltipPlaceholder = rootNode.FindByIdAndVerify<AbstractNode>( "tutorial_tooltip_3_plc" );

    var button = rootNode.FindByIdAndVerify<AbstractButtonNode>( "btn_minus" );
    button.Clicked += OnButtonClicked;

    // These layers are exposed as Views, and the returned handle is disposed in OnDispose.
    _layersDisposable = rootNode.ExtractLayersForScrollItem( out _layers );
  }

  public IReadOnlyList<GameComponent> Views => _layers;

  public Size ItemSize => Content.BoundingRect.Size();

  public AbstractNode TutorialTooltipPlaceholder { get; }

  public AbstractNode IngredientPlaceholder => _ingredientPlaceholder;

  public float PositionX => Content.TransformModel.PositionX;

  public ChefGlassTablePickedIngredientView WithIngredientsCache(
    Dictionary<string, RemoteResourceNode<RemoteResourceContentView>> cache )
  {
    _ingredientsCache = cache;

    return this;
  }

  public Task AnimateCheckoutHideAsync()
  {
    // IsShown is written before the animation starts, so a later SetData already sees the hidden
    // state.
    _model.IsShown = false;

    return _buttonStates.ToStateAsync( "checkout_hide" );
  }

  public void SetData( PickedIngredientViewModel model, int tag = 0 )
  {
    _model = model;
    var ingredient = model.PickedIngredient.Ingredient;
    SetIngredientImage( model.ImagePath );
    _rarity.SetRarity( ingredient.Rarity );
    _amount.SetValue( model.PickedIngredient.PickedAmount );
    _trading.SetTradable( ingredient.IsTradable );
    _signatureComponent.SetSignature( ingredient );
    _exclusiveFlag.SetVisible( ingredient.IsSpecial );
    // Rebinding restores the last recorded visibility without animating: "up" when shown, "hidden"
    // otherwise.
    _buttonStates.ToState( model.IsShown ? "up" : "hidden" );
  }

  public Task ShowAsync()
  {
    // SetData must have run first, because this writes to _model.
    _model.IsShown = true;

    return _buttonStates.ToStateAsync( "show" );
  }

  public Task ShowWithDelayAsync( int delayMode )
  {
    _model.IsShown = true;

    // For example, delayMode 2 selects state "show_2".
    return _buttonStates.ToStateAsync( $"show_{delayMode}" );
  }

  public Task HideAsync()
  {
    // The view is already hidden, so there is nothing to animate and the flag stays false.
    if ( !_model.IsShown )
    {
      return Task.CompletedTask;
    }

    _model.IsShown = false;

    return _buttonStates.ToStateAsync( "hide" );
  }

  public Task ChangeCountAsync()
  {
    return _buttonStates.ToStateAsync( "change_count" );
  }

  public Task ShowInTutorialAsync()
  {
    return _buttonStates.ToStateAsync( "tutorial_show" );
  }

  public Task HideInTutorialAsync()
  {
    return _buttonStates.ToStateAsync( "tutorial_hide" );
  }

  public void RaiseClick()
  {
    // Before any SetData there is no model, so the click is dropped.
    _model?.DoClick();
  }

  protected override void OnDispose()
  {
    _layersDisposable.Dispose();
    base.OnDispose();
  }

  private void SetIngredientImage( string imagePath )
  {
    if ( _ingredient != null )
    {
      // Detaches the node shown so far. TryGetValue below then overwrites _ingredient with the
      // node for the new path.
      _ingredientPlaceholder.RemoveChild( _ingredient );
    }

    if ( !_ingredientsCache.TryGetValue( imagePath, out _ingredient ) )
    {
      _ingredient = new RemoteResourceNode<RemoteResourceContentView>( _ingredientPlaceholder.Game, _loader )
      {
        BoundingRect = _ingredientPlaceholder.BoundingRect,
        Path = imagePath,
      };
      _ingredientsCache[ imagePath ] = _ingredient;
    }

    // The cache is shared, so a cached node may still sit in another view's placeholder. It is
    // detached there first so it can move into this one.
    if ( _ingredient.HasParent() )
    {
      _ingredient.RemoveFromParent();
    }

    _ingredientPlaceholder.AddChild( _ingredient );
  }

  private void OnButtonClicked()
  {
    RaiseClick();
  }
}
