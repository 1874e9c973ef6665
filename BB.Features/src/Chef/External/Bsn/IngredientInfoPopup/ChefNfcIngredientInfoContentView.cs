/*
 * Builds the content of the ingredient info popup. The constructor finds the nodes, always forces
 * the tradable node to no_gifting, and adds a scrollable TableNode that fills items_container and
 * whose cells are the size of item_bounds. Setup is called once per ingredient with a data
 * binding, the ingredient's own view and the view model. It fills the table and switches the
 * indicators from that data.
 */
using System.Linq;
using BB.Assets;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.External.Bsn.IngredientInfoPopup
{
  internal class ChefNfcIngredientInfoContentView : UiControl, IChefNfcIngredientInfoContentView
  {
    /// <summary>
    /// Example: 4 dishes give the no_clip state, and 5 or more give clip.
    /// </summary>
    private const int MinItemsCountToShowClip = 5;

    private readonly ContainerNode _ingredientViewPlaceholder;
    private readonly IControlComponentHolder _dishesTableStates;
    private readonly IControlComponentHolder _signatureStates;
    private readonly FlagIndicator _ingredientAmountHighlight;
    private readonly FlagIndicator _exclusive;
    private readonly AmountIndicator _ingredientAmount;
    private readonly RarityIndicator _rarity;
    private readonly TextIndicator _name;
    private readonly TableNode _dishesTableNode;

    public ChefNfcIngredientInfoContentView(ContainerNode rootNode, IHierarchicContentManager contentManager)
      : base(rootNode, contentManager)
    {
      var tradableStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tradable");
      // Gifting is shown as off whatever ingredient is set up later.
      tradableStates.ToState("no_gifting");

      _ingredientViewPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("ingr_plc");

      _dishesTableStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("dish_node");

      // Unlike the other lookups here, this one uses FindById without verification.
      _signatureStates = rootNode.FindById<IControlComponentHolder>("signature");
      _ingredientAmountHighlight = new FlagIndicator(rootNode, "amount", "brown", "gray");
      _ingredientAmount = new AmountIndicator(rootNode, "tf_amount");
      _rarity = new RarityIndicator(rootNode, "rarity");
      _name = new TextIndicator(rootNode, "tf_ingredient");
      _exclusive = new FlagIndicator(rootNode, "exclusive", "visible", "invisible");

      var itemBoundsContainerNode = rootNode.FindByIdAndVerify<ContainerNode>("items_container");
      var itemBoundsRect = rootNode.FindByIdAndVerify<ContainerNode>("item_bounds").BoundingRect;
      // Rows and columns start at the item_bounds size and stretch. The vertical scroll bar comes
      // from the scene.
      _dishesTableNode = new TableNode(Game)
      {
        BoundingRect = itemBoundsContainerNode.BoundingRect,
        DefaultColumnWidth = itemBoundsRect.Width,
        DefaultRowHeight = itemBoundsRect.Height,
        DefaultColumnResizeMode = ResizeMode.Stretch,
        DefaultRowResizeMode = ResizeMode.Stretch,
        VerticalBar = rootNode.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar")
      };
      itemBoundsContainerNode.AddChild(_dishesTableNode);
    }

    public void Setup(IDataViewBinding binding, IContentView ingredientView, ChefIngredientPopupViewModel ingredient)
    {
      _dishesTableNode.Binding = binding;

      // The ingredient view is scaled to fit the placeholder's height.
      _ingredientViewPlaceholder.AddWithScaling(ingredientView, StretchMode.Height);

      // The dishes list is copied into an array for the table model, whose ItemsCount then picks
      // the clip state.
      var dishesTableModel = new ChefIngredientInfoPopupDishesTableModel(ingredient.Dishes.ToArray());
      _dishesTableNode.DataModel = dishesTableModel;
      _dishesTableStates.ToState(dishesTableModel.ItemsCount < MinItemsCountToShowClip ? "no_clip" : "clip");

      // An amount of 0 or below leaves the highlight off. The amount value is set either way.
      _ingredientAmountHighlight.SetVisible(ingredient.Amount > 0);
      _ingredientAmount.SetValue(ingredient.Amount);
      _rarity.SetRarity(ingredient.Rarity);
      _name.SetText(ingredient.Name.ToUpper());
      // Any special state other than Default shows the exclusive mark.
      _exclusive.SetVisible(ingredient.SpecialState != IngredientSpecialStateType.Default);
      // The signature string is used directly as the state name.
      _signatureStates.ToStateSafe(ingredient.SignatureState);
    }
  }
}
