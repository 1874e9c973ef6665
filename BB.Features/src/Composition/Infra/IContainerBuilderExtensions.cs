/*
 * Adds decorator support over the Ioc container. RegisterForDecorating registers three things: the
 * base implementation keyed by the interface type, an unkeyed resolver delegate for the interface,
 * and a keyed dispose behavior. Decorators are added as DecoratorFunc instances. Resolving the
 * interface takes the keyed base, wraps it with every resolved DecoratorFunc in array order and
 * pushes each disposable layer onto a stack. That stack is created once at registration and shared
 * with DisposeInstances, whose Dispose empties it. The registration-info classes pass lifetime
 * settings on to both the resolver and the dispose behavior.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using Ioc;
using XLog;

namespace BB.Features.Composition.Infra
{
    public static class ContainerDecoratorExtensions
    {
        /// <summary>
        /// Here the base instance comes from the given factory delegate. It is registered under the
        /// interface-type key, so only the resolver asks for it.
        /// </summary>
        public static DelegateDecoratorRegistrationInfo RegisterForDecorating<TInterface>(this ContainerBuilder builder, Func<IContainer, TInterface> factory)
        {
            builder
                .RegisterDelegate(factory)
                .ExternallyOwned()
                .Keyed(typeof(TInterface));

            var resolverRegistration = RegisterResolver<TInterface>(builder);

            var disposeBehavior = RegisterDisposableBehavior<TInterface>(builder);

            return new DelegateDecoratorRegistrationInfo(resolverRegistration, disposeBehavior);
        }

        /// <summary>
        /// Here the base comes from TImplementation, registered as the interface under the
        /// interface-type key. The returned info lets parameters reach that registration.
        /// </summary>
        public static ResolveDecoratorRegistrationInfo RegisterForDecorating<TInterface, TImplementation>(this ContainerBuilder builder) where TImplementation : TInterface
        {
            var registration = builder
                .Register<TInterface, TImplementation>()
                .ExternallyOwned()
                .Keyed(typeof(TInterface));

            var resolverRegistration = RegisterResolver<TInterface>(builder);

            var disposeBehavior = RegisterDisposableBehavior<TInterface>(builder);

            return new ResolveDecoratorRegistrationInfo(registration, resolverRegistration, disposeBehavior);
        }

        /// <summary>
        /// The function receives the container and the inner instance and returns the wrapping
        /// instance.
        /// </summary>
        public static void RegisterDelegateDecorator<TInterface>(this ContainerBuilder builder, Func<IContainer, TInterface, TInterface> factory)
        {
            var decoratorFunc = new DecoratorFunc<TInterface>(factory);
            builder.RegisterInstance(decoratorFunc);
        }

        /// <summary>
        /// The decorator type is registered as itself. Its DecoratorFunc resolves a Func from the
        /// inner instance to TDecorator, calls it with that inner instance and casts the decorator
        /// back to the interface.
        /// </summary>
        public static DecoratorRegistrationInfo RegisterDecorator<TInterface, TDecorator>(this ContainerBuilder builder) where TDecorator : TInterface
        {
            var registration = builder.Register<TDecorator>()
                             .ExternallyOwned();

            var decoratorFunc = new DecoratorFunc<TInterface>((c, r) => (TInterface)c.Resolve<Func<TInterface, TDecorator>>()(r));
            builder.RegisterInstance(decoratorFunc);

            return new DecoratorRegistrationInfo(registration);
        }

        /// <summary>
        /// One stack per interface type, created here at registration time. The same instance is
        /// registered keyed by the interface and handed to DisposeInstances.
        /// </summary>
        private static IReuseRegistrationInfo<IResolveRegistrationInfo> RegisterDisposableBehavior<TInterface>(ContainerBuilder builder)
        {
            var disposableStack = new Stack<IDisposable>();

            builder
                .RegisterInstance(disposableStack)
                .Keyed(typeof(TInterface));

            return builder
                .Register<IDisposable, DisposeInstances>()
                .WithParameter(new TypedParameter(typeof(Stack<IDisposable>), disposableStack))
                .Keyed(typeof(TInterface));
        }

        private static IReuseRegistrationInfo<IDelegateRegistrationInfo> RegisterResolver<TInterface>(ContainerBuilder builder)
        {
            return builder.RegisterDelegate(c =>
                   {
                       // The base is fetched through the interface-type key. Resolving the
                       // interface without the key always lands in this delegate.
                       var resolved = c.ResolveKeyed<TInterface>(typeof(TInterface));
                       // Decorators wrap in array order: the first wraps the base, and the last
                       // one becomes the outermost object returned.
                       var decorators = c.Resolve<DecoratorFunc<TInterface>[]>();
                       var disposableStack = c.ResolveKeyed<Stack<IDisposable>>(typeof(TInterface));
                       // This creates the dispose behavior together with the resolver, so the
                       // stack has an owner whose Dispose will run over it.
                       c.ResolveKeyed<IDisposable>(typeof(TInterface)); //dummy resolve to trigger instantiation

                       // Only layers that implement IDisposable are pushed. For example, with a
                       // disposable base, a non-disposable decorator A and a disposable decorator
                       // B, the stack holds B on top of the base.
                       AddToStack(resolved, disposableStack);

                       foreach (var decorator in decorators)
                       {
                           resolved = decorator.Func(c, resolved);
                           AddToStack(resolved, disposableStack);
                       }

                       return resolved;
                   })
                   .ExternallyOwned();
        }

        private static void AddToStack<TInterface>(TInterface resolved, Stack<IDisposable> disposableStack)
        {
            if (resolved is IDisposable disposable)
            {
                disposableStack.Push(disposable);
            }
        }

        private sealed class DisposeInstances : IDisposable
        {
            private readonly Stack<IDisposable> _disposables;

            public DisposeInstances(Stack<IDisposable> disposables)
            {
                _disposables = disposables;
            }

            /// <summary>
            /// Stack enumeration runs from the top, so the outermost decorator is disposed first
            /// and the base last. Clearing afterward makes a second Dispose do nothing.
            /// </summary>
            public void Dispose()
            {
                foreach (var disposable in _disposables)
                {
                    disposable.Dispose();
                }
                _disposables.Clear();
            }
        }

        /// <summary>
        /// Each decorator is registered as an instance of this wrapper, which the resolver collects
        /// as an array for the interface.
        /// </summary>
        private sealed class DecoratorFunc<TInterface>
        {
            public readonly Func<IContainer, TInterface, TInterface> Func;

            public DecoratorFunc(Func<IContainer, TInterface, TInterface> func) => Func = func;
        }
    }

    /// <summary>
    /// Supports parameters only, which are passed to the decorator's own type registration.
    /// </summary>
    public class DecoratorRegistrationInfo : IParameterRegistrationInfo<DecoratorRegistrationInfo>
    {
        private readonly IResolveRegistrationInfo _registrationInfo;

        public DecoratorRegistrationInfo(IResolveRegistrationInfo registrationInfo) => _registrationInfo = registrationInfo;

        public DecoratorRegistrationInfo WithParameter(Parameter parameter)
        {
            _registrationInfo.WithParameter(parameter);
            return this;
        }
    }

    /// <summary>
    /// Lifetime calls go to both the resolver and the dispose behavior, so the two share one
    /// lifetime. The factory's keyed registration keeps its defaults.
    /// </summary>
    public class DelegateDecoratorRegistrationInfo : IReuseRegistrationInfo<DelegateDecoratorRegistrationInfo>
    {
        private readonly IReuseRegistrationInfo<IDelegateRegistrationInfo> _resolverRegistration;

        private readonly IReuseRegistrationInfo<IResolveRegistrationInfo> _disposeBehavior;

        public DelegateDecoratorRegistrationInfo(IReuseRegistrationInfo<IDelegateRegistrationInfo> resolverRegistration,
                                                 IReuseRegistrationInfo<IResolveRegistrationInfo> disposeBehavior)
        {
            _resolverRegistration = resolverRegistration;
            _disposeBehavior = disposeBehavior;
        }

        public DelegateDecoratorRegistrationInfo SingleInstance()
        {
            _resolverRegistration.SingleInstance();
            _disposeBehavior.SingleInstance();
            return this;
        }

        public DelegateDecoratorRegistrationInfo InstancePerMatchingLifetimeScope(string scopeName)
        {
            _resolverRegistration.InstancePerMatchingLifetimeScope(scopeName);
            _disposeBehavior.InstancePerMatchingLifetimeScope(scopeName);
            return this;
        }

        public DelegateDecoratorRegistrationInfo InstancePerLifetimeScope()
        {
            _resolverRegistration.InstancePerLifetimeScope();
            _disposeBehavior.InstancePerLifetimeScope();
            return this;
        }
    }

    /// <summary>
    /// Lifetime calls go to the resolver and the dispose behavior, while parameters go to the
    /// implementation registration.
    /// </summary>
    public class ResolveDecoratorRegistrationInfo : IReuseRegistrationInfo<ResolveDecoratorRegistrationInfo>, IParameterRegistrationInfo<ResolveDecoratorRegistrationInfo>
    {
        private readonly IResolveRegistrationInfo                   _registrationInfo;
        private readonly IReuseRegistrationInfo<IDelegateRegistrationInfo> _resolverRegistration;
        private readonly IReuseRegistrationInfo<IResolveRegistrationInfo>  _disposeBehavior;

        public ResolveDecoratorRegistrationInfo(IResolveRegistrationInfo registrationInfo,
                                                IReuseRegistrationInfo<IDelegateRegistrationInfo> resolverRegistration,
                                                IReuseRegistrationInfo<IResolveRegistrationInfo> disposeBehavior)
        {
            _registrationInfo = registrationInfo;
            _resolverRegistration = resolverRegistration;
            _disposeBehavior = disposeBehavior;
        }

        public ResolveDecoratorRegistrationInfo SingleInstance()
        {
            _resolverRegistration.SingleInstance();
            _disposeBehavior.SingleInstance();
            return this;
        }

        public ResolveDecoratorRegistrationInfo InstancePerMatchingLifetimeScope(string scopeName)
        {
            _resolverRegistration.InstancePerMatchingLifetimeScope(scopeName);
            _disposeBehavior.InstancePerMatchingLifetimeScope(scopeName);
            return this;
        }

        public ResolveDecoratorRegistrationInfo InstancePerLifetimeScope()
        {
            _resolverRegistration.InstancePerLifetimeScope();
            _disposeBehavior.InstancePerLifetimeScope();
            return this;
        }

        /// <summary>
        /// The parameter reaches the decorated implementation's constructor, not the resolver
        /// delegate.
        /// </summary>
        public ResolveDecoratorRegistrationInfo WithParameter(Parameter parameter)
        {
            _registrationInfo.WithParameter(parameter);
            return this;
        }
    }
}
