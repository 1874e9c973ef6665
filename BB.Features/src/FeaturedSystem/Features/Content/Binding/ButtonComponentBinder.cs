/*
 * Binds a button component in three steps. First the label goes through the price formatter,
 * together with the component's Action, its font and whether the view can show a button label. The
 * resulting text is then put into a new button node, which is registered with the binding context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Assets.Common;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Views;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class ButtonComponentBinder : ComponentBinderBase<ButtonComponent>
    {
        private readonly IFeaturedSystemPriceFormatter _featuredSystemPriceFormatter;

        public ButtonComponentBinder(IFeaturedSystemPriceFormatter featuredSystemPriceFormatter)
            : base(ComponentType.Button)
        {
            _featuredSystemPriceFormatter = featuredSystemPriceFormatter;
        }

        protected override async Task OnBindAsync(ButtonComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            // Awaited before the node exists, so the button is built with its final text;
            // CancellationToken.None means nothing here can cancel the formatting.
            string resolvedText = await _featuredSystemPriceFormatter.FormatPriceAsync(
                component.Action, component.Label, component.Font, viewFacade.CanShowButtonLabel, CancellationToken.None);

            ButtonNode button = viewFacade.SetupButton(
                component.Name, resolvedText, component.Font);
            bindingContext.AddButton(button, component);
            // Disabled is cleared only after the button is registered, so a component that is
            // bound again starts enabled.
            component.Disabled = false;
        }
    }
}
