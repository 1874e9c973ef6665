/*
 * Controls the multiple-cook amount panel. Each of the show, animate and hide methods switches the
 * 'multi_amount_container' control to one state and returns the task of that change, so callers
 * can await it before the next step.
 */
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Main.Dish;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Dish.MultipleCookSwitcher
{
    internal class ChefMultipleCookingAnimator : IChefMultipleCookingAnimator
    {
        private readonly IControlComponentHolder _multipleCookPanel;
        private readonly AbstractTextRendererNode _cookAmountTextNode;

        public ChefMultipleCookingAnimator(ContainerNode rootNode)
        {
            _multipleCookPanel = rootNode.FindByIdAndVerify<IControlComponentHolder>("multi_amount_container");
            _cookAmountTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_multi_amount");
        }

        public Task ShowMultipleCookPanelAsync()
        {
            return _multipleCookPanel.ToStateAsync("show");
        }

        public Task AnimateMultipleCookPanelAsync()
        {
            return _multipleCookPanel.ToStateAsync("anim");
        }

        public Task HideMultipleCookPanelAsync()
        {
            return _multipleCookPanel.ToStateAsync("hide");
        }

        public void SetData(int cookAmount)
        {
            // The amount is written as a plain integer, e.g. 3 shows as "3", and no panel state
            // changes.
            _cookAmountTextNode.SetText(cookAmount.ToString());
        }
    }
}
