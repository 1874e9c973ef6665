/*
 * Binds a dynamic text component and may wrap its text renderer with a cross-out decorator. The
 * decoration is applied first. SetupDynamicText then fills in the text, the font and the input
 * flag from the options.
 */
using System;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Views;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class DynamicTextComponentBinder : ComponentBinderBase<DynamicTextComponent>
    {
        private readonly ICrossOutRenderGlyphLineRendererDecoratorFactory _crossOutRenderGlyphLineRendererDecoratorFactory;

        public DynamicTextComponentBinder(ICrossOutRenderGlyphLineRendererDecoratorFactory crossOutRenderGlyphLineRendererDecoratorFactory)
            : base(ComponentType.DynamicText)
        {
            _crossOutRenderGlyphLineRendererDecoratorFactory = crossOutRenderGlyphLineRendererDecoratorFactory;
        }

        protected override Task OnBindAsync(DynamicTextComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            // A name starting with saleOnStoreCrossOutAmount always gets the Default red
            // horizontal cross-out, overwriting any style from the data. The comparison is
            // ordinal, so the case must match exactly.
            if (component.Name.StartsWith("saleOnStoreCrossOutAmount", StringComparison.Ordinal))
            {
                component.Options.CrossOutModel = CrossOutModel.Default;
            }

            // Options and its CrossOutModel must be non-null here. None leaves the renderer
            // untouched, and any other strategy goes to the factory, which handles only
            // Horizontal.
            if (component.Options.CrossOutModel.Strategy != CrossOutStrategyType.None)
            {
                viewFacade.DecorateTextRenderer(component.Name, _crossOutRenderGlyphLineRendererDecoratorFactory.CreateDecorator(component.Options.CrossOutModel));
            }

            viewFacade.SetupDynamicText(component.Name, component.Text, component.Font, component.Options.IsInput);
            return Task.CompletedTask;
        }
    }
}
