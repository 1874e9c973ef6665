/*
 * Template for per-type component factories. CreateComponent lets the subclass build the bare
 * model, then stamps the feature id, component id and name from the DTO. The action is built last,
 * so the actions factory receives the model with its ids and name already set, along with the raw
 * data and the parent.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Components.Factory
{
    public abstract class ComponentFactoryBase : IComponentFactory
    {
        private readonly IComponentActionsFactory _actionsFactory;
        public abstract ComponentType SupportedComponent { get; }

        protected ComponentFactoryBase(IComponentActionsFactory actionsFactory)
        {
            _actionsFactory = actionsFactory;
        }

        protected abstract ComponentModel Create(ComponentDto component, ComponentModel parent);

        public ComponentModel CreateComponent(ComponentDto component, ComponentModel parent, ulong featureId)
        {
            ComponentModel model = Create(component, parent);

            model.FeatureId = featureId;
            model.ComponentId = component.feature_component_id;
            model.Name = component.name;
            model.Action = _actionsFactory.Create(model, component.data, parent);

            return model;
        }
    }
}
