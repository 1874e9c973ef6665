/*
 * Holds the congratulations popup's numbered dish placeholders and its state holder. Dish views
 * are attached with AddDish at a numbered placeholder. ShowCongratulationPopupAsync then switches
 * the popup to the state named after the milestone, and its task completes when that state change
 * does.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using JetBrains.Annotations;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.CongratulationsPopup
{
    internal class ChefSpecialDishMilestoneCongratulationComponent : IChefSpecialDishMilestoneCongratulationComponent
    {
        private readonly IControlComponentHolder _congratulationPopupStates;
        private readonly Dictionary<int, ContainerNode> _dishPlaceholders;
       
        public ChefSpecialDishMilestoneCongratulationComponent([NotNull] ContainerNode rootNode)
        {
            _congratulationPopupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("congrats_popup");
            // Placeholders are keyed by number, and AddDish looks them up by position, so a
            // position with no placeholder throws KeyNotFoundException.
            _dishPlaceholders = rootNode.FindIndexed<ContainerNode>("item_ph_");
        }

        public void AddDish(IChefMilestoneCongratulationsDishView dish, int position)
        {
            _dishPlaceholders[position].AddChild(dish.Content);
        }

        public Task ShowCongratulationPopupAsync(int milestoneId)
        {
            // The state name is built from the id, for example milestone 2 selects "milestone_2".
            return _congratulationPopupStates.ToStateAsync($"milestone_{milestoneId}");
        }
    }
}
