using System;
using System.Linq;
using System.Reflection;
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using Autofac.Features.ResolveAnything;

namespace Ioc.Autofac
{
    public class AutofacContainer : IContainer
    {
        private ILifetimeScope _container;
        private ConcreteTypeSource _concreteTypes;

        static AutofacContainer()
        {
            // Each scope opened with registrations of its own reaches its parent's registrations
            // through one more resolve level, so in the game's nesting (root, "Configured",
            // "Authenticated", a room's scope) Autofac's resolve depth of 50 ends chains of about
            // 17 classes, e.g. the featured system's deep-link processor (SessionUpdateService's
            // chain to GameLinkDependenciesResolver: 16 classes, three levels each in
            // "Authenticated"). Autofac 6 and later count no level for the hop but have no
            // ContainerBuilder.Update, which AutofacContainerBuilder.Build rests on to add to an
            // open scope. The depth is raised; a true cycle is still caught by the detector's
            // activation-stack check.
            typeof(ILifetimeScope).Assembly.GetType("Autofac.Core.Resolving.CircularDependencyDetector")
                ?.GetField("MaxResolveDepth", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, 500);
        }

        public AutofacContainer()
        {
            var builder = new global::Autofac.ContainerBuilder();
            // Registered as externally owned so disposing the Autofac container does not call back
            // into this object's Dispose.
            builder.RegisterInstance<IContainer>(this).ExternallyOwned();
            // Dynamic resolution and implicit collections are enabled so concrete types and
            // IEnumerable requests resolve without explicit registration; the default modules
            // bring the collection support.
            // Autofac's source also answers for the elements of a requested collection; private
            // nested generic holders (the decorator extensions' DecoratorFunc<T> entries) are left
            // to their registrations, so a collection of them holds only what was registered.
            builder.RegisterSource(_concreteTypes = new ConcreteTypeSource(type => !(type.IsNestedPrivate && type.IsGenericType)));
            _container = builder.Build();
        }

        // Constructor for child container
        private AutofacContainer(ConcreteTypeSource concreteTypes)
        {
            _concreteTypes = concreteTypes;
        }

        public string Tag => (string)_container.Tag;

        public void Dispose()
        {
            _container.Dispose();
        }

        public IContainer OpenScope(string name)
        {
            // The child must exist before the scope is built so the scope can register it as its
            // own IContainer; its field is filled in right after.
            var child = new AutofacContainer(_concreteTypes);
            var container = _container.BeginLifetimeScope(name, builder =>
            {
                builder.RegisterInstance<IContainer>(child).ExternallyOwned();
            });
            child._container = container;
            return child;
        }

        public IContainer OpenScope(string name, Action<ContainerBuilder> configurationAction)
        {
            var child = new AutofacContainer(_concreteTypes);
            var container = _container.BeginLifetimeScope(name, builder =>
            {
                builder.RegisterInstance<IContainer>(child).ExternallyOwned();
                var childBuilder = new AutofacContainerBuilder(builder);
                configurationAction(childBuilder);
                // Runs inside Autofac's scope configuration callback, so registrations go straight
                // into the scope builder with no Update call.
                childBuilder.Build();
            });
            child._container = container;
            return child;
        }

        public object Resolve(Type type)
        {
            return _container.Resolve(type);
        }

        public object ResolveKeyed(Type type, object key)
        {
            return _container.ResolveKeyed(key, type);
        }

        /// <summary>
        /// Answers only what is registered: a concrete type that nothing registers gives null here (the game asks
        /// TryResolve whether a session or model has been registered yet), while Resolve builds it.
        /// </summary>
        public object TryResolve(Type type)
        {
            if (_container.ComponentRegistry.TryGetRegistration(new TypedService(type), out var registration) && _concreteTypes.Made(registration))
                return type.GetTypeInfo().IsValueType ? Activator.CreateInstance(type) : null;
            return WrapResolve(type, () => _container.ResolveOptional(type));
        }

        public object TryResolveKeyed(Type type, object key)
        {
            return WrapResolve(type, () => _container.ResolveOptionalService(new KeyedService(key, type)));
        }

        public ContainerBuilder CreateBuilder()
        {
            return new AutofacContainerBuilder(_container);
        }

        public int RegistrationsCount()
        {
            return _container.ComponentRegistry.Registrations.Count();
        }

        /// <summary>
        /// Returns null, or the default value for value types, only when every nested
        /// DependencyResolutionException ends without a non-resolution inner cause; any other root
        /// cause is rethrown.
        /// </summary>
        private static object WrapResolve(Type type, Func<object> resolveFunction)
        {
            try
            {
                return resolveFunction();
            }
            catch (DependencyResolutionException e)
            {
                var ex = e.InnerException;
                // Walks past nested resolution failures to find the first exception of another
                // kind.
                while (ex != null && ex is DependencyResolutionException)
                {
                    ex = ex.InnerException;
                }
                if (ex != null)
                    throw;
                if (type.GetTypeInfo().IsValueType)
                    return Activator.CreateInstance(type);
                return null;
            }
        }

        /// <summary>
        /// Autofac's source for concrete types that nothing registers, keeping the registrations it made.
        /// </summary>
        private sealed class ConcreteTypeSource : IRegistrationSource
        {
            private readonly AnyConcreteTypeNotAlreadyRegisteredSource _source;
            private readonly System.Collections.Concurrent.ConcurrentDictionary<IComponentRegistration, bool> _made = new System.Collections.Concurrent.ConcurrentDictionary<IComponentRegistration, bool>();

            public ConcreteTypeSource(Func<Type, bool> predicate)
            {
                _source = new AnyConcreteTypeNotAlreadyRegisteredSource(predicate);
            }

            public bool IsAdapterForIndividualComponents => _source.IsAdapterForIndividualComponents;

            /// <summary>Whether the registration is one this source made, or answers for one (an outer scope's, seen from a nested scope).</summary>
            public bool Made(IComponentRegistration registration)
            {
                while (!_made.ContainsKey(registration))
                {
                    if (registration.Target == registration)
                        return false;
                    registration = registration.Target;
                }
                return true;
            }

            public System.Collections.Generic.IEnumerable<IComponentRegistration> RegistrationsFor(Service service, Func<Service, System.Collections.Generic.IEnumerable<IComponentRegistration>> registrationAccessor)
            {
                foreach (var registration in _source.RegistrationsFor(service, registrationAccessor))
                {
                    _made[registration] = true;
                    yield return registration;
                }
            }
        }
    }
}
