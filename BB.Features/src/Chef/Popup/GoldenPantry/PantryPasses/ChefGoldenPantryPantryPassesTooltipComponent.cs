/*
 * Shows a scrollable list of pantry-pass rows inside a tooltip attached to a button. The
 * constructor finds the button, the tooltip states and the table area by node id, measures how
 * many rows fit, and adds a TableNode whose cells take one item's size. InitializeTemplate then
 * binds regular and benefit view models to their views, and SetPantryPasses feeds a table model
 * and switches the count state. Button clicks are only forwarded through ButtonClicked, and
 * IsTooltipShown mirrors the tooltip's Shown and Hidden events.
 */
using System;
using BB.Assets;
using BB.Features.Chef.Popup.Pantry.PantryPasses;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.GoldenPantry.PantryPasses;

internal class ChefGoldenPantryPantryPassesTooltipComponent : IChefGoldenPantryPantryPassesTooltipComponent
{
  private readonly IUiFactory _uiFactory;
  private readonly IControlComponentHolder _pantryPassCountStates;
  private readonly TableNode _pantryPassesTable;
  private readonly ContainerNode _tableContainer;
  private readonly TooltipComponent _tooltip;
  private readonly ContainerNode _tooltipContainer;
  private readonly AbstractButtonNode _button;
  private readonly int _visibleItemsCount;

  /// <summary>
  /// Starts with an empty handler, so the button's click lambda can raise it even when nothing has
  /// subscribed.
  /// </summary>
  public event Action ButtonClicked = () => { };

  public ChefGoldenPantryPantryPassesTooltipComponent(
    ContainerNode rootNode,
    IUiFactory uiFactory,
    InputManager inputManager )
  {
    _uiFactory = uiFactory;
    _button = rootNode.FindByIdAndVerify<AbstractButtonNode>( "bp_btn" );
    _button.Clicked += () => ButtonClicked();

    var tooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>( "bp_tooltip" );
    _tooltipContainer = rootNode.FindByIdAndVerify<ContainerNode>( "item_count" );
    // This is the same node as _tooltipContainer, looked up again through its state-holder
    // interface.
    _pantryPassCountStates = rootNode.FindByIdAndVerify<IControlComponentHolder>( "item_count" );
    _tooltip = new TooltipComponent(
      inputManager,
      _tooltipContainer,
      tooltipStates,
      IsTouchAllowed,
      IsWheelAllowed,
      null,
      false );
    _tooltip.Shown += () => IsTooltipShown = true;
    _tooltip.Hidden += () => IsTooltipShown = false;

    _tableContainer = _tooltipContainer.FindByIdAndVerify<ContainerNode>( "item_container" );
    var itemBounds = _tooltipContainer.FindByIdAndVerify<ContainerNode>( "item_bounds" ).BoundingRect;
    // This is the number of rows that fit the table area: a height of 320 with items 100 high
    // gives 3.
    _visibleItemsCount = MathHelper.Round( (float)_tableContainer.BoundingRect.Height / itemBounds.Height );
    _pantryPassesTable = new TableNode( _tableContainer.Game )
    {
      BoundingRect = _tableContainer.BoundingRect,
      DefaultColumnResizeMode = ResizeMode.None,
      DefaultRowResizeMode = ResizeMode.None,
      DefaultColumnWidth = itemBounds.Width,
      DefaultRowHeight = itemBounds.Height,
      VerticalBar = _tooltipContainer.FindByIdAndVerify<AbstractScrollBarNode>( "scroll_bar" )
    };
    _tableContainer.AddChild( _pantryPassesTable );
  }

  public bool IsTooltipShown { get; private set; }

  public void Dispose()
  {
    _tableContainer.RemoveChild( _pantryPassesTable, ComponentRemoveMode.Destroy );
  }

  public void InitializeTemplate( string pantryPassPath )
  {
    // The counts passed are _visibleItemsCount - 1 for regular passes and 1 for the benefit, which
    // add up to the visible row count.
    _pantryPassesTable.Binding = new TableNodeBindingBuilder()
     .Add<ChefPantryPassViewModel, ChefPantryPassView>( () => _uiFactory.Create<ChefPantryPassView>( pantryPassPath ), _visibleItemsCount - 1 )
     .Add<ChefPantryPassBenefitViewModel, ChefPantryPassBenefitView>( () => _uiFactory.Create<ChefPantryPassBenefitView>( pantryPassPath ), 1 )
     .Build();
  }

  public void SetPantryPasses(
    ChefPantryPassViewModel[] pantryPasses,
    ChefPantryPassBenefitViewModel pantryPassBenefit )
  {
    _pantryPassesTable.DataModel = new ChefPantryPassesTooltipTableModel( pantryPasses, pantryPassBenefit );

    // The benefit row counts as one more item when it is present.
    SetupTooltipView( pantryPasses.Length + ( pantryPassBenefit == null ? 0 : 1 ) );
  }

  public void ShowTooltip()
  {
    _tooltip.Show();
  }

  public void HideTooltip()
  {
    _tooltip.Hide();
  }

  private void SetupTooltipView( int pantryPassesCount )
  {
    // With 3 visible rows, two passes plus a benefit switch to state "3", and four items switch to
    // "scroll". An empty list gives "0".
    _pantryPassCountStates.ToState( pantryPassesCount <= _visibleItemsCount ? pantryPassesCount.ToString() : "scroll" );
  }

  private bool IsTouchAllowed( Point touchPoint )
  {
    // Returns true only for points outside both the button and the tooltip container.
    return !_button.IsInPoint( touchPoint )
      && !_tooltipContainer.IsInPoint( touchPoint, _tooltipContainer.BoundingRect );
  }

  private bool IsWheelAllowed( Point touchPoint )
  {
    return !_tooltipContainer.IsInPoint( touchPoint, _tooltipContainer.BoundingRect );
  }
}
