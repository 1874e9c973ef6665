/*
 * Displays the collected-ingredients popup. The constructor builds an ingredients component on the
 * same root node. Setup stores the model's ingredient list, and ShowAsync hands that list to the
 * component while the ribbon animates in. Setup has to run before ShowAsync, because ShowAsync
 * passes whatever list is stored at that moment. Disposal releases the component before the base.
 */
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.CollectIngredients.NotFromChest 
{
    internal class ChefCollectIngredientsPopup : ChefCollectIngredientsPopupBase, IChefCollectIngredientsPopup 
    {
        /// <summary>
        /// Created once from the factory with the popup's root node; owned here and disposed in
        /// OnDispose.
        /// </summary>
        private readonly IChefCollectIngredientsComponent _ingredientsComponent;
        
        private IReadOnlyList<ChefIngredientCollectedViewModel> _ingredients;

        public ChefCollectIngredientsPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<ContainerNode, IChefCollectIngredientsComponent> chefCollectIngredientsComponentFactory,
            IPopupKeyboardSettings keyboardSettings) : 
            base (rootNode, contentManager, keyboardSettings)
        {
            _ingredientsComponent = chefCollectIngredientsComponentFactory.Invoke(rootNode);
        }

        public override void CreateIngredientTemplates(string templatePath, int count) 
        {
            _ingredientsComponent.CreateIngredientTemplates(templatePath, count);       
        }

        public async Task ShowAsync() 
        {
            // The component show and the ribbon's "start" animation run concurrently, and the
            // method waits for both, so the template animations and the tip request always come
            // after them.
            await Task.WhenAll(
                _ingredientsComponent.ShowAsync(_ingredients),
                RibbonAnimationControl.ToStateAsync("start"));
         
            _ingredientsComponent.PlayTemplateAnimations();
            
            RaiseTipShowRequested();
        }

        public void Setup(ChefCollectIngredientsPopupModel popupModel)
        {
            _ingredients = popupModel.Ingredients;
        }

        public override Task HideAsync() 
        {
            // Only the ribbon moves to "disappear"; the ingredients component is not touched here.
            return RibbonAnimationControl.ToStateAsync("disappear");
        }

        protected override void OnDispose()
        {
            _ingredientsComponent.Dispose();

            base.OnDispose();
        }
    }
}
