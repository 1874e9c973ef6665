/*
 * A concrete chest-collection popup. All opening, skip and summary behaviour comes from the base
 * class, and the only addition is a method that moves the button container to its "start" state.
 */
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;

using Monosyne.Content;
using Monosyne.Scene.V3;

using System;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ChefCollectIngredientsFromChestPopup : ChefCollectIngredientsFromChestPopupBase, IChefCollectIngredientsFromChestPopup
    {
        public ChefCollectIngredientsFromChestPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<ContainerNode, IChefCollectIngredientsOneScreenComponent> chefCollectIngredientsOneScreenComponentFactory, Func<ContainerNode, IChefCollectIngredientsFromChestSummaryComponent> chefCollectIngredientsSummaryComponentFactory, IPopupKeyboardSettings keyboardSettings)
          : base(rootNode, contentManager, chefCollectIngredientsOneScreenComponentFactory, chefCollectIngredientsSummaryComponentFactory, keyboardSettings)
        {
        }

        /// <summary>
        /// ShowSummaryAsync runs the same transition alongside the summary animation. This method
        /// lets a caller trigger that transition on its own and await it.
        /// </summary>
        public System.Threading.Tasks.Task ButtonContainerToStartAsync()
        {
            return ButtonContainer.ToStateAsync("start");
        }
    }
}
