/*
 * Binds a TimeCounterComponent by asking the view facade to set up the named counter with its stop
 * time, descriptive-text flag and counter type, then registering the returned countdown with the
 * binding context for that component.
 */
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.TimeCounter.Components;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Preloading.Settings;
using BB.Features.FeaturedSystem.Views;
using Core.Utils;

namespace BB.Features.FeaturedSystem.Modules.TimeCounter.Components
{
    public class TimeCounterComponentBinder : ComponentBinderBase<TimeCounterComponent>
    {
        public TimeCounterComponentBinder(IFeaturedSystemPreloadingSettings featuredSystemPreloadingSettings) : base(ComponentType.TimeCounter, featuredSystemPreloadingSettings)
        {
        }

        protected override void OnBind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            var timeCounter = (TimeCounterComponent)preloadComponent.Component;
            var countdown = viewFacade.SetupTimeCounter(timeCounter.Name, timeCounter.Stop, timeCounter.Descriptive, timeCounter.TimeType);
            bindingContext.AddCountdown(countdown, timeCounter);
        }

        /// <summary>
        /// Wraps the component in a plain PreloadComponentModel and reuses OnBind, so the async
        /// path sets up the counter exactly like the synchronous one and completes at once.
        /// </summary>
        protected override Task OnBindAsync(TimeCounterComponent component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext)
        {
            OnBind(new PreloadComponentModel(component),viewFacade, bindingContext);
            return TaskUtils.CompletedTask;
        }
    }
}
