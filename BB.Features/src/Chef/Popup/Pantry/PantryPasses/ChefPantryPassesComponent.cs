/*
 * Wraps a pantry-pass button and a tooltip placeholder, both found by id under a given root node.
 * WithTooltip must be called first: SetPantryPasses, ShowTooltipAsync, button clicks and Dispose
 * all use the tooltip field, which stays null until then. Clicking the button toggles the tooltip.
 * A pass chosen in the tooltip is raised again through PantryPassSelected. Dispose unhooks both
 * handlers and destroys the tooltip.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Pantry.PantryPasses
{
    internal class ChefPantryPassesComponent : IChefPantryPassesComponent, IDisposable
    {
        /// <summary>
        /// The empty default handler lets OnPantryPassSelected call Invoke even when nobody has
        /// subscribed.
        /// </summary>
        public event Action<ChefPantryPassModel> PantryPassSelected = model => { }; 
        
        private readonly IUiFactory _uiFactory;
        private readonly ContainerNode _tooltipPlaceholder;
        private readonly AbstractButtonNode _button;
        
        /// <summary>
        /// Null until WithTooltip has run.
        /// </summary>
        private IChefPantryPassesTooltipView _tooltip;

        public ChefPantryPassesComponent(ContainerNode root, IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
            // The ids "tooltip_placeholder" and "pantry_pass_btn" must exist under the root node
            // passed in.
            _tooltipPlaceholder = root.FindById<ContainerNode>("tooltip_placeholder");
            _button = root.FindById<AbstractButtonNode>("pantry_pass_btn");
            
            _button.Clicked += OnButtonClicked;
        }

        public void Dispose()
        {
            // Assumes WithTooltip has run; with no tooltip, this line would dereference null.
            _tooltip.PantryPassSelected -= OnPantryPassSelected;
            
            _tooltipPlaceholder.RemoveChild(_tooltip, ComponentRemoveMode.Destroy);
            
            _button.Clicked -= OnButtonClicked;
        }

        public IChefPantryPassesComponent WithTooltip(
            string tooltipPath,
            string pantryPassPath,
            string pantryPassBenefitPath)
        {
            // The pantry button is handed to the tooltip through WithButtonsToIgnoreTooltipHiding,
            // together with the pass and benefit view paths.
            _tooltip = _uiFactory
                .Create<IChefPantryPassesTooltipView>(tooltipPath, true)
                .WithPantryPasses(pantryPassPath, pantryPassBenefitPath)
                .WithButtonsToIgnoreTooltipHiding(new[] { _button });
            
            _tooltip.PantryPassSelected += OnPantryPassSelected;

            // The tooltip is placed in the placeholder as soon as it is created; showing and
            // hiding are left to ShowAsync and HideAsync.
            _tooltipPlaceholder.AddChild(_tooltip);

            // Returns the component itself, so a caller can chain this call straight after
            // construction.
            return this;
        }

        public void SetPantryPasses(IEnumerable<ChefPantryPassModel> pantryPasses,
            ChefPantryPassBenefitModel pantryPassBenefit)
        {
            _tooltip.SetPantryPasses(pantryPasses, pantryPassBenefit);
        }

        public Task ShowTooltipAsync()
        {
            return _tooltip.ShowAsync();
        }

        public void ShowButton()
        {
            _button.ToState("show");
        }

        public void HideButton()
        {
            _button.ToState("hide");
        }

        /// <summary>
        /// An async void handler: the click returns before the animation ends, and a second click
        /// during it reads IsShown as it stands at that moment.
        /// </summary>
        private async void OnButtonClicked()
        {
            if (_tooltip.IsShown)
            {
                await _tooltip.HideAsync();
            }
            else
            {
                await _tooltip.ShowAsync();
            }
        }

        private void OnPantryPassSelected(ChefPantryPassModel model)
        {
            PantryPassSelected.Invoke(model);
        }
    }
}
