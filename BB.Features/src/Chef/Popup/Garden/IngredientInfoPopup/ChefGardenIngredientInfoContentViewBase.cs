/*
 * Abstract base for the garden ingredient info popup content. The constructor finds named child
 * nodes under the root, wraps them in indicators, and builds a fixed-cell scrolling dishes table
 * inside a placeholder. Subclasses call SetupIngredientView to place an ingredient visual and
 * SetupInternal to fill every indicator from an ingredient and a seed. Initialize hands the table
 * its binding. The button raises ButtonClicked with whatever seed SetupInternal stored last, so a
 * click before any setup passes null.
 */
using System;
using BB.Assets;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Components;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup
{
    internal abstract class ChefGardenIngredientInfoContentViewBase : UiControl
    {
        /// <summary>
        /// Threshold for the dishes area state: fewer than 5 rows selects "no_clip", 5 or more
        /// selects "clip". For example, 4 dishes give no_clip and 5 give clip.
        /// </summary>
        private const int MinItemsCountToShowClip = 5;

        private readonly ContainerNode _ingredientViewPlaceholder;
        private readonly IControlComponentHolder _dishesTableStates;

        private readonly FlagIndicator _newBadge;
        private readonly TradingIndicator _trading;
        private readonly FlagIndicator _ingredientAmountHighlight;
        private readonly AmountIndicator _ingredientAmount;
        private readonly RarityIndicator _rarity;
        private readonly TextIndicator _name;
        private readonly FlagIndicator _exclusive;
        private readonly AmountIndicator _requiredWateringAmount;
        private readonly IChefIngredientSignatureComponent _signatureComponent;
        private readonly TableNode _dishesTableNode;

        /// <summary>
        /// Seed from the latest SetupInternal call. The button handler reads it at click time
        /// rather than at construction.
        /// </summary>
        private ChefGardenSeed _seed;

        public event Action<ChefGardenSeed> ButtonClicked = delegate { };

        protected ChefGardenIngredientInfoContentViewBase(ContainerNode rootNode,
                                                          IHierarchicContentManager contentManager,
                                                          Func<AbstractNode, IChefIngredientSignatureComponent> signatureComponentFactory,
                                                          IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _ingredientViewPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("ingr_plc");
            _dishesTableStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("dish_node");

            var button = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn");

            // The lambda captures the field, not its value, so each click reports the seed current
            // at that moment.
            button.Clicked += () => ButtonClicked(_seed);
            // Enter triggers the same button only when the keyboard settings ask for it.
            button.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

            // Each FlagIndicator pairs a node id with two state names, which SetupInternal
            // switches through SetVisible.
            _newBadge = new FlagIndicator(rootNode, "new_info", "show", "default");

            _trading = new TradingIndicator(rootNode, "tradable");

            // Switches between "brown" and "gray" depending on whether the owned amount is above
            // zero, as set in SetupInternal.
            _ingredientAmountHighlight = new FlagIndicator(rootNode, "amount", "brown", "gray");

            _ingredientAmount = new AmountIndicator(rootNode, "tf_amount");

            _rarity = new RarityIndicator(rootNode, "rarity");

            _name = new TextIndicator(rootNode, "tf_ingredient");

            _exclusive = new FlagIndicator(rootNode, "exclusive", "visible", "invisible");

            _requiredWateringAmount = new AmountIndicator(rootNode, "water_count_required");

            // The factory receives the root so the concrete signature component can locate its own
            // nodes.
            _signatureComponent = signatureComponentFactory(rootNode);

            var dishesTableNodePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("items_container");
            // item_bounds is only measured here: its size becomes the fixed width and height of
            // every table cell.
            var tableBounds = rootNode.FindByIdAndVerify<ContainerNode>("item_bounds").BoundingRect;

            // The table is built in code and sized to the items_container placeholder. Fixed
            // resize modes keep each cell at the item_bounds size, and the scroll bar found under
            // the root drives vertical scrolling.
            _dishesTableNode = new TableNode(Game, null, 0)
            {
                BoundingRect = dishesTableNodePlaceholder.BoundingRect,
                DefaultColumnWidth = tableBounds.Width,
                DefaultRowHeight = tableBounds.Height,
                DefaultColumnResizeMode = ResizeMode.Fixed,
                DefaultRowResizeMode = ResizeMode.Fixed,
                VerticalBar = rootNode.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar")
            };

            // Attaching the table to the placeholder makes it draw inside that area.
            dishesTableNodePlaceholder.AddChild(_dishesTableNode);
        }

        /// <summary>
        /// The table has no binding until this runs; the binding is what it uses to present its
        /// DataModel.
        /// </summary>
        public void Initialize(IDataViewBinding binding)
        {
            _dishesTableNode.Binding = binding;
        }

        protected void SetupIngredientView(IContentView ingredientView)
        {
            // Scales the ingredient view into the placeholder using AspectFilled stretching.
            _ingredientViewPlaceholder.AddWithScaling(ingredientView, StretchMode.AspectFilled);
        }

        /// <summary>
        /// Stores the seed first so later clicks report it. Everything else comes from the
        /// ingredient, except the required watering amount, which is taken from the seed.
        /// </summary>
        protected void SetupInternal(ChefIngredientInfoPopupDishesTableModel dishesTableModel, ChefGardenSeed seed, IngredientModel ingredient)
        {
            _seed = seed;

            _dishesTableNode.DataModel = dishesTableModel;

            // Picks the clip state from the row count compared against MinItemsCountToShowClip.
            _dishesTableStates.ToState(dishesTableModel.ItemsCount < MinItemsCountToShowClip
                ? "no_clip"
                : "clip");

            _newBadge.SetVisible(ingredient.IsNew);
            _trading.SetTradable(ingredient.IsTradable);
            // Highlighted only when at least one is owned; an amount of 0 turns the flag off.
            _ingredientAmountHighlight.SetVisible(ingredient.Amount > 0);
            _ingredientAmount.SetValue(ingredient.Amount);
            _rarity.SetRarity(ingredient.Rarity);
            // ToUpper without arguments uses the current culture's casing rules.
            _name.SetText(ingredient.Name.ToUpper());
            _exclusive.SetVisible(ingredient.IsSpecial);
            _requiredWateringAmount.SetValue(seed.RequiredWaterAmount);
            _signatureComponent.SetSignature(ingredient);
        }
    }
}
