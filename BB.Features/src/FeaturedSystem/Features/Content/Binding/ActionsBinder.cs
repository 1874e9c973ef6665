/*
 * Wires the buttons and countdowns in a feature's binding context to the feature action handler. A
 * button click or a countdown stop passes the value mapped to it, the context, and the parameters'
 * server-notification flag and custom handlers to HandleAction.
 */
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Modules.Button.Components;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public class ActionsBinder : IActionsBinder
    {
        private readonly IFeatureActionHandler _featureActionHandler;

        public ActionsBinder(IFeatureActionHandler featureActionHandler)
        {
            _featureActionHandler = featureActionHandler;
        }

        public void BindWithFeatureContext(FeatureComponentsBinderParameters parameters, IFeatureContext context)
        {
            foreach (var pair in context.BindingContext.Buttons)
            {
                // The Disabled check runs inside the click handler, so a button disabled after
                // binding is still blocked when clicked. Each call to this method adds another set
                // of handlers.
                pair.Key.Clicked += () =>
                {
                    Handle(pair.Value, () =>
                    {
                        _featureActionHandler.HandleAction(context, pair.Value, parameters.EnableActionServerNotification, parameters.CustomHandlers);
                    });
                };
            }

            foreach (var pair in context.BindingContext.Countdowns)
            {
                // Countdown stops have no Disabled check and always dispatch.
                pair.Key.Stopped += (time) =>
                {
                    _featureActionHandler.HandleAction(context, pair.Value, parameters.EnableActionServerNotification, parameters.CustomHandlers);
                };
            }
        }

        private static void Handle(ButtonComponent component, System.Action handler)
        {
            if (!component.Disabled)
            {
                handler();
            }
        }
    }
}
