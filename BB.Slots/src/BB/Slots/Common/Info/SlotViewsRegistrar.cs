/*
 * Collects custom view registrations keyed by the view's service type, so the last registration
 * for a given service type replaces any earlier one. Each ViewRegistrationInfo chooses, when it is
 * built, how to register its view into a container for a given city id, based on which resource
 * attribute the implementation type carries.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BB.Assets;
using BB.Slots.Common.Views;
using Ioc;
using PackageAttributes;

namespace BB.Slots.Common.Info
{
    /// <summary>
    /// Collects custom slot views registration infos from <see cref="ISlotComponentRegistrarComposer"/>
    /// </summary>
    public class SlotViewsRegistrar
    {
        private readonly Dictionary<Type, ViewRegistrationInfo> _registeredTypes =
            new Dictionary<Type, ViewRegistrationInfo>();

        public IEnumerable<ViewRegistrationInfo> ViewsRegistrations => _registeredTypes.Values;

        public void RegisterView<TView, TImpl>()
            where TView : IContentView 
            where TImpl : class, TView
        {
            _registeredTypes[typeof(TView)] = new ViewRegistrationInfo(typeof(TView), typeof(TImpl));
        }

        /// <summary>
        /// Registers the implementation as its own service type.
        /// </summary>
        public void RegisterView<TImpl>() where TImpl : class, IContentView
        {
            _registeredTypes[typeof(TImpl)] = new ViewRegistrationInfo(typeof(TImpl), typeof(TImpl));
        }
    }

    /// <summary>
    /// Holds base information for registration
    /// </summary>
    public class ViewRegistrationInfo
    {
        public readonly Type ServiceType;
        public readonly Type ImplementationType;

        /// <summary>
        /// Called later with a city id and a container builder; it captures the choice made in the
        /// constructor.
        /// </summary>
        public readonly Action<int, ContainerBuilder> RegistrationAction;

        public ViewRegistrationInfo(Type serviceType, Type implementationType)
        {
            ServiceType = serviceType;
            ImplementationType = implementationType;

            // SlotResourceAttribute is checked first, so a type carrying both attributes takes
            // this branch.
            if (ImplementationType.GetTypeInfo().IsDefined(typeof(SlotResourceAttribute)))
            {
                var pathPattern = implementationType.GetPathPattern();
                
                RegistrationAction = (cityId, builder) =>
                {
                    // The city id fills the path pattern's format placeholder, so one view type
                    // yields a different scene path for each city.
                    var position = string.Format(pathPattern, cityId);
                    
                    builder.RegisterDelegate(_ => new SceneMetadata(position)).Keyed(serviceType).ExternallyOwned();
                };
            }
            else if (ImplementationType.GetTypeInfo().IsDefined(typeof(SceneResourceAttribute)))
            {
                // Metadata is read once here, so every later call of the action registers the same
                // object.
                var metadata = implementationType.GetResourceMetadata();
                
                RegistrationAction = (cityId, builder) =>
                {
                    builder.RegisterDelegate(_ => metadata).Keyed(serviceType).ExternallyOwned();
                };
            }
            else
            {
                RegistrationAction = (cityId, builder) =>
                {
                    // Without either attribute the implementation type is registered directly as
                    // the service type, and the city id is ignored.
                    builder.Register(implementationType).As(serviceType).ExternallyOwned();
                };
            }
        }
    }
}
