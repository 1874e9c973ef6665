/*
 * Binds button components to the view in two ways. The preloaded path runs OnPreloadAsync, which
 * fills a PreloadButtonComponentModel through the button preloader, and then OnBind, which formats
 * the label from that model's Product. The async path skips preloading and has the formatter
 * resolve the price from the button's Action while binding. Both paths set up the button node and
 * its control properties under the component's name, clear Disabled and register the node with the
 * binding context.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Modules.Button.Components;
using BB.Features.FeaturedSystem.Modules.Button.Preloading;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Views;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.FeaturedSystem.Modules.Button.Components
{
	public class ButtonComponentBinder : ComponentBinderBase<ButtonComponent>
	{
		private readonly IFeaturedSystemPriceFormatter _featuredSystemPriceFormatter;
		private readonly IButtonComponentPreloader _buttonComponentPreloader;

		public ButtonComponentBinder(
			IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings, 
			IFeaturedSystemPriceFormatter featuredSystemPriceFormatter,
			IButtonComponentPreloader buttonComponentPreloader
		) : base(ComponentType.Button, featuredSystemPreloadingSettings)
		{
			_featuredSystemPriceFormatter = featuredSystemPriceFormatter;
			_buttonComponentPreloader = buttonComponentPreloader;
		}
		
		protected override async Task<PreloadComponentModel> OnPreloadAsync(ButtonComponent component)
		{
			// The model wraps the component, so OnBind can reach both the ButtonComponent and the
			// Product that the preloader fills in.
			var preloadButtonModel = new PreloadButtonComponentModel(component);
			// Preloading is not cancellable here.
			await _buttonComponentPreloader.PreloadAsync(preloadButtonModel, CancellationToken.None);
			return preloadButtonModel;
		}

		protected override void OnBind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
		{
			var preloadButtonComponent = (PreloadButtonComponentModel) preloadComponent;
			ButtonComponent component = preloadButtonComponent.ButtonComponent;
			
			// The label is formatted from the preloaded product, so OnPreloadAsync must have run
			// and produced a PreloadButtonComponentModel, or the cast fails.
			var text = _featuredSystemPriceFormatter.FormatPrice(preloadButtonComponent.Product, component.Label, component.Font, viewFacade.CanShowButtonLabel);
			// The view's CanShowButtonLabel flag goes into formatting, so the text can depend on
			// the view as well as on the product.
			ButtonNode buttonNode = viewFacade.SetupButton(component.Name, text, component.Font);
			viewFacade.SetupControlComponentProperties(component.Name, component.Type, component.ComponentId, component.ControlComponentProperties);

			// Disabled is cleared before AddButton here but after it in OnBindAsync, so the flag's
			// value at the moment the button is added differs between the two paths.
			component.Disabled = false;
			bindingContext.AddButton(buttonNode, component);
		}

        protected override async Task OnBindAsync(ButtonComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
	        // This path looks the price up from the action at bind time instead of using preloaded
	        // data.
	        var text = await _featuredSystemPriceFormatter.FormatPriceAsync(component.Action, component.Label, component.Font, viewFacade.CanShowButtonLabel, CancellationToken.None);
            // Setup uses the awaited text, so the button node is created only after the price
            // lookup has finished.
            ButtonNode buttonNode = viewFacade.SetupButton(component.Name, text, component.Font);
            viewFacade.SetupControlComponentProperties(component.Name, component.Type, component.ComponentId, component.ControlComponentProperties);

            bindingContext.AddButton(buttonNode, component);
            component.Disabled = false;
        }
    }
}
