/*
 * Shows the info page for a seed that is already planted in a garden spot, including its current
 * watering amount. Setup takes a dish binding, the loaded ingredient image and the view model. It
 * installs the binding first and attaches the image. It then passes the spot's seed, the dishes
 * and the ingredient to the base class, and finally shows the spot's water amount.
 */
namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup
{
    using Monosyne.MVC;
    using Monosyne.Scene.V3;
    using BB.Assets;
    using BB.Features.Chef.Common.Indicators;
    using BB.Features.Chef.Popup.Common.Components;
    using BB.Features.Utils;
    using System;

    internal class ChefGardenIngredientInfoRemovingContentView :
        ChefGardenIngredientInfoContentViewBase,
        IChefGardenIngredientInfoRemovingContentView
    {
        private readonly AmountIndicator _currentWateringAmount;

        public ChefGardenIngredientInfoRemovingContentView(
            ContainerNode rootNode,
            Monosyne.Content.IHierarchicContentManager contentManager,
            Func<AbstractNode, IChefIngredientSignatureComponent> signatureComponentFactory,
            IPopupKeyboardSettings keyboardSettings) : base(
            rootNode,
            contentManager,
            signatureComponentFactory,
            keyboardSettings)
        {
            // The indicator is tied to the node "water_count_current" and keeps its constructor
            // values until Setup calls SetValue.
            _currentWateringAmount = new AmountIndicator(
                rootNode,
                "water_count_current",
                0,
                "");
        }

        public void Setup(
            IContentView ingredientView,
            IDataViewBinding binding,
            ChefGardenIngredientInfoRemovingContentViewModel viewModel)
        {
            Initialize(binding);
            SetupIngredientView(ingredientView);
            SetupInternal(
                viewModel.DishesTableModel,
                viewModel.Spot.Seed,
                viewModel.Ingredient);
            _currentWateringAmount.SetValue(viewModel.Spot.WaterAmount);
        }
    }
}
