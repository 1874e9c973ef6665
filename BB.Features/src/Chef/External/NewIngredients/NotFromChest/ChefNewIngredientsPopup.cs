/*
 * Popup view for new ingredients that did not come from a chest; it hands the ingredient display
 * to a component built on the same root node. Setup stores the ingredient view models and
 * ShowAsync later passes them to that component, so Setup must be called first. Showing runs the
 * ingredient reveal and the ribbon's "start" state together, then starts the template animations
 * and raises the tip request. Hiding only plays the ribbon's "disappear" state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Chef.External.NewIngredients.Common;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Content;

namespace BB.Features.Chef.External.NewIngredients.NotFromChest
{
    internal class ChefNewIngredientsPopup : ChefNewIngredientsPopupBase, IChefNewIngredientsPopup
    {
        private readonly IChefNewIngredientsComponent _ingredientsComponent;

        private IReadOnlyList<ChefIngredientCollectedViewModel> _ingredients;

        public ChefNewIngredientsPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<ContainerNode, IChefNewIngredientsComponent> chefNewIngredientsComponentFactory,
            IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager, keyboardSettings)
        {
            _ingredientsComponent = chefNewIngredientsComponentFactory.Invoke(rootNode);
        }

        public override void CreateIngredientTemplates(string templatePath, int count)
        {
            _ingredientsComponent.CreateIngredientTemplates(templatePath, count);
        }

        public override async Task ShowAsync()
        {
            await Task.WhenAll(_ingredientsComponent.ShowAsync(_ingredients),
                RibbonAnimationControl.ToStateAsync("start"));
            // Runs only after both the component's show and the ribbon animation have finished.
            _ingredientsComponent.PlayTemplateAnimations();
            RaiseTipShowRequested();
        }
        
        public override Task ShowFastAsync()
        {
            // There is no shortened variant; the fast path plays the full show sequence.
            return ShowAsync();
        }

        public void Setup(ChefNewIngredientsPopupModel popupModel)
        {
            _ingredients = popupModel.Ingredients;
        }

        public override Task HideAsync()
        {
            return RibbonAnimationControl.ToStateAsync("disappear");
        }

        protected override void OnDispose()
        {
            // The component is disposed before the base popup's own cleanup runs.
            _ingredientsComponent.Dispose();
            base.OnDispose();
        }
    }
}
