/*
 * Binds a time counter component. The view sets up the counter from the component's Stop,
 * Descriptive and TimeType values, and the returned handle is registered with the binding context
 * as a countdown for that component.
 */
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Views;
using Core.Utils;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class TimeCounterComponentBinder : ComponentBinderBase<TimeCounterComponent>
    {
        public TimeCounterComponentBinder()
            : base(ComponentType.TimeCounter)
        { }

        protected override Task OnBindAsync(TimeCounterComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            var handle = viewFacade.SetupTimeCounter(component.Name, component.Stop, component.Descriptive, component.TimeType);
            bindingContext.AddCountdown(handle, component);

            return TaskUtils.CompletedTask;
        }
    }
}
