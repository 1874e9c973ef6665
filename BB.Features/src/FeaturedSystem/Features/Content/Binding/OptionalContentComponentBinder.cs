/*
 * Binds an optional-content component by passing its type, name and Visible flag to SetupVisible.
 * It completes synchronously and registers nothing in the binding context.
 */
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Views;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class OptionalContentComponentBinder : ComponentBinderBase<OptionalContentComponent>
    {
        public OptionalContentComponentBinder()
            : base(ComponentType.OptionalContent)
        { }

        protected override Task OnBindAsync(
            OptionalContentComponent component,
            IFeaturedViewFacade viewFacade,
            IComponentsBindingContext bindingContext)
        {
            viewFacade.SetupVisible(component.Type, component.Name, component.Visible);
            return Task.CompletedTask;
        }
    }
}
