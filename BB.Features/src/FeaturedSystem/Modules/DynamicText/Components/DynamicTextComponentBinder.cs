/*
 * Binds dynamic text components to the view. OnBind casts the preloaded model's component to
 * DynamicTextComponent and may attach a cross-out decorator built by the injected factory. It then
 * sets the named node up either as an input field or as plain dynamic text. OnBindAsync wraps the
 * component in a PreloadComponentModel and runs OnBind synchronously.
 */
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Modules.DynamicText.Components;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Views;
using Core.Utils;

namespace BB.Features.FeaturedSystem.Modules.DynamicText.Components
{
	public class DynamicTextComponentBinder : ComponentBinderBase<DynamicTextComponent>
	{
		private readonly ICrossOutRenderGlyphLineRendererDecoratorFactory _crossOutRenderGlyphLineRendererDecoratorFactory;

		public DynamicTextComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings,
			ICrossOutRenderGlyphLineRendererDecoratorFactory crossOutRenderGlyphLineRendererDecoratorFactory
		) : base(ComponentType.DynamicText, featuredSystemPreloadingSettings)
		{
			_crossOutRenderGlyphLineRendererDecoratorFactory = crossOutRenderGlyphLineRendererDecoratorFactory;
		}

		protected override void OnBind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
		{
			// A component of any other type makes this cast throw InvalidCastException.
			var component = (DynamicTextComponent)preloadComponent.Component;

			// The decorator is added before setup and only for a strategy other than None, because
			// the decorator factory throws on None.
			if (component.CrossOutModel.Strategy != CrossOutStrategyType.None)
			{
				// A Horizontal model gets a horizontal decorator with the model's colour and
				// thickness. Any other strategy except None throws ArgumentOutOfRangeException
				// here and stops the bind.
				viewFacade.DecorateTextRenderer(component.Name, _crossOutRenderGlyphLineRendererDecoratorFactory.CreateDecorator(component.CrossOutModel));
			}

			// Input fields are set up as input text and skip the plain dynamic text setup.
			if (component.IsInput)
			{
				// Only the text and font reach the view here; the InputTextModel itself is not
				// passed on.
				viewFacade.SetupInputText(component.Name, component.Text, component.Font);
				return;
			}

			viewFacade.SetupDynamicText(component.Name, component.Text, component.Font);
		}

		protected override Task OnBindAsync(DynamicTextComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
		{
			OnBind(new PreloadComponentModel(component), viewFacade, bindingContext);
			return TaskUtils.CompletedTask;
		}
	}
}
