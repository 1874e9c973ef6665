/*
 * Extension helpers over the Ioc container. They register views, controllers and implementations
 * picked by a condition or fallback. They pass thread environments or keyed dependencies as
 * constructor parameters. They also open scopes that load the modules registered under a scope
 * key. Views, controllers and the candidate types of the fallback helper and of the unscoped
 * conditional helper are marked ExternallyOwned. The picking helpers register every candidate and
 * add a delegate that chooses one when the service is resolved.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Environment;
using BB.Utils;
using Ioc;
using Monosyne.Threading;
using XLog;

namespace BB.Features.Composition.Infra
{
    public static class ContainerExtensions
    {
        /// <summary>
        /// Registers the implementation both as itself and as the view interface. When it has a
        /// scene attribute, its resource metadata is also registered, keyed by the interface type.
        /// </summary>
        public static IResolveRegistrationInfo RegisterContentView<TContentView, TImpl>(this ContainerBuilder container)
            where TContentView : IContentView
            where TImpl : TContentView
        {
            var registration = container.Register<TImpl>()
                                        .AsSelf()
                                        .As<TContentView>()
                                        .ExternallyOwned();
            // A view that names no scene of its own (BB.Bingo's room views, made from the paths their
            // path resolvers give) is registered without metadata: making it by type alone fails
            // where the UI factory looks the metadata up, not when the module loads.
            if (typeof(TImpl).GetSceneAttribute() == null)
            {
                return registration;
            }

            // The metadata is read once, at registration, and captured by the delegate, so every
            // resolve returns that same object.
            var metadata = typeof(TImpl).GetResourceMetadata();

            container.RegisterDelegate(r => metadata)
                     .Keyed(typeof(TContentView));
            return registration;
        }

        /// <summary>
        /// The single-type form registers the view only as itself, with no interface alias and no
        /// metadata lookup.
        /// </summary>
        public static IResolveRegistrationInfo RegisterContentView<TView>(this ContainerBuilder container)
        where TView : IContentView
        {
            var registration = container.Register<TView>()
                .ExternallyOwned();

            return registration;
        }

        /// <summary>
        /// The constructor parameter of type IThreadEnvironment is resolved by using threadName as
        /// the registration key.
        /// </summary>
        public static TResult WithThreadEnvironment<TResult>(this IParameterRegistrationInfo<TResult> registration, string threadName)
        {
            return registration.WithParameter(new ResolvedParameter(typeof(IThreadEnvironment),
                                                     threadName));
        }

        /// <summary>
        /// Bridges to the Core thread-environment interface. It resolves the IThreadEnvironment
        /// keyed by threadName and wraps it in a new ThreadEnvironmentBridge each time the
        /// parameter is supplied.
        /// </summary>
        public static TResult WithCoreThreadEnvironment<TResult>(this IParameterRegistrationInfo<TResult> registration, string threadName)
        {
            return registration.WithParameter(new CustomParameter(typeof(Core.Threading.IThreadEnvironment),
                c => new ThreadEnvironmentBridge(c.ResolveKeyed<IThreadEnvironment>(threadName))));
        }

        /// <summary>
        /// The constructor parameter of parameterType is filled by resolving that type under
        /// resolveKey, not by the default unkeyed registration.
        /// </summary>
        public static TResult WithResolveNamedParameter<TResult>(this IParameterRegistrationInfo<TResult> registration, Type parameterType, object resolveKey)
        {
            return registration.WithParameter(new ResolvedParameter(parameterType, resolveKey));
        }

        /// <summary>
        /// The same, with the parameter type as the type argument (the form ZuulModule calls).
        /// </summary>
        public static IResolveRegistrationInfo WithResolveNamedParameter<TParameter>(this IResolveRegistrationInfo registration, object resolveKey)
        {
            return registration.WithResolveNamedParameter(typeof(TParameter), resolveKey);
        }

        /// <summary>
        /// The decorator form sets the parameter on the underlying implementation registration
        /// through ResolveDecoratorRegistrationInfo.WithParameter, not on its resolver delegate.
        /// </summary>
        public static ResolveDecoratorRegistrationInfo WithResolveNamedParameter<TParameter>(this ResolveDecoratorRegistrationInfo registration, object resolveKey)
        {
            return registration.WithResolveNamedParameter(typeof(TParameter), resolveKey);
        }

        public static IResolveRegistrationInfo RegisterController<TController>(this ContainerBuilder container)
            where TController : ControllerBase
        {
            var registration = container.Register<TController>()
                .ExternallyOwned();

            return registration;
        }

        /// <summary>
        /// Gets a builder from the container and lets the caller add registrations. Build then runs
        /// over that builder, so registrations added in the callback come into effect only at that
        /// call.
        /// </summary>
        public static void Update(this IContainer container, Action<ContainerBuilder> build)
        {
            var builder = container.CreateBuilder();

            build(builder);

            builder.Build();
        }

        /// <summary>
        /// Both candidates are registered. The delegate prefers the default and resolves the
        /// fallback only when the default gives nothing, checking again on every resolve of the
        /// interface.
        /// </summary>
        public static IDelegateRegistrationInfo RegisterWithFallback<TInterface, TDefault, TFallback>(this ContainerBuilder builder) where TInterface : class where TDefault : TInterface where TFallback : TInterface
        {
            builder.Register<TDefault>().ExternallyOwned();
            builder.Register<TFallback>().ExternallyOwned();

            return builder.RegisterDelegate(c =>
            {
                // When TryResolve gives null for the default, the fallback is resolved. Any
                // non-null result is returned as the interface.
                var result = (TInterface)c.TryResolve<TDefault>();
                if (result == null)
                {
                    result = c.Resolve<TFallback>();
                }
                return result;
            });
        }

        /// <summary>
        /// The condition is evaluated against the container each time the service is resolved. With
        /// the safe flag set, a failure building TTrue falls back to TFalse instead of throwing.
        /// </summary>
        public static IDelegateRegistrationInfo RegisterBasedOnCondition<T, TTrue, TFalse>(this ContainerBuilder builder,
                                                                                           Func<IContainer, bool> condition,
                                                                                           bool safe = false)
        where TTrue : T where TFalse : T
        {
            builder.Register<TTrue>().ExternallyOwned();
            builder.Register<TFalse>().ExternallyOwned();

            return RegisterBasedOnConditionDelegate<T, TTrue, TFalse>(builder, condition, safe);
        }

        /// <summary>
        /// Both candidates and the choosing delegate live once per scope named scopeName. So within
        /// one such scope, the condition runs only on the first resolve.
        /// </summary>
        public static IDelegateRegistrationInfo RegisterBasedOnCondition<T, TTrue, TFalse>(this ContainerBuilder builder,
                                                                                           Func<IContainer, bool> condition,
                                                                                           string scopeName,
                                                                                           bool safe = false)
            where TTrue : T where TFalse : T
        {
            builder.Register<TTrue>().InstancePerMatchingLifetimeScope(scopeName);
            builder.Register<TFalse>().InstancePerMatchingLifetimeScope(scopeName);

            return RegisterBasedOnConditionDelegate<T, TTrue, TFalse>(builder, condition, safe).InstancePerMatchingLifetimeScope(scopeName);
        }

        /// <summary>
        /// Several module sets can share one scope key. OpenScopeAndRegisterModules resolves them
        /// together as an array.
        /// </summary>
        public static IResolveRegistrationInfo RegisterScopedModules<T>(this ContainerBuilder builder, string scope) where T : IModules
        {
            return builder.Register<IModules, T>().Keyed(scope);
        }

        public static IContainer OpenScopeAndRegisterModules(this IContainer container, string scope, Action<ContainerBuilder> configurationAction = null)
        {
            var allScopedModules = container.ResolveKeyed<IModules[]>(scope);

            // SelectMany is lazy, so each set's Modules is read only when the scope's builder
            // callback enumerates it.
            var scopeModules = allScopedModules.SelectMany(s => s.Modules);

            return container.OpenScope(scope, builder =>
            {
                scopeModules.ForEach(m => m.Load(builder));
                // The caller's extra configuration runs after every module's Load, on the same
                // builder.
                configurationAction?.Invoke(builder);
            });
        }

        private static IDelegateRegistrationInfo RegisterBasedOnConditionDelegate<T, TTrue, TFalse>(
            ContainerBuilder builder,
            Func<IContainer, bool> condition,
            bool safe = false)
            where TTrue : T
            where TFalse : T
        {
            return builder.RegisterDelegate<T>(ctx =>
            {
                // When the condition holds, TTrue is attempted and any failure is logged. With the
                // safe flag set, TFalse is returned instead; otherwise the exception is rethrown
                // with its stack intact. When the condition fails, TFalse is resolved directly and
                // TTrue is never attempted.
                if (condition(ctx))
                {
                    try
                    {
                        return ctx.Resolve<TTrue>();
                    }
                    catch (Exception e)
                    {
                        Log.Error($"Failed to register component of type [{typeof(TTrue)}]", e);

                        if (safe)
                        {
                            Log.Warn($"Using component of type [{typeof(TFalse)}]", e);
                            return ctx.Resolve<TFalse>();
                        }

                        throw;
                    }
                }

                return ctx.Resolve<TFalse>();
            });
        }

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ContainerExtensions));
    }
}
