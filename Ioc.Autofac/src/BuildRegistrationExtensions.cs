/*
 * Applies one RegistrationInfo to an Autofac registration builder: the services it is exposed as,
 * optional keying, external ownership, its lifetime and its constructor parameters.
 */
using System;
using Autofac;
using Autofac.Builder;
using Autofac.Core;

namespace Ioc.Autofac
{
    internal static class BuildRegistrationExtensions
    {
        public static void BuildRegistration<TLimit, TActivatorData, TRegistrationStyle>(
            this IRegistrationBuilder<TLimit, TActivatorData, TRegistrationStyle> builder, RegistrationInfo info)
        {

            // When ImplementationTypes is set, the component is exposed under each listed type and
            // not under RegistrationType itself.
            if (info.ImplementationTypes != null)
            {
                foreach (var type in info.ImplementationTypes)
                    builder.As(info, type);
            }
            else
            {
                builder.As(info, info.RegistrationType);
            }

            if (info.IsExternallyOwned)
                builder.ExternallyOwned();

            switch (info.Reuse)
            {
                case Reuse.None:
                    break;
                case Reuse.SingleInstance:
                    builder.SingleInstance();
                    break;
                // One instance per lifetime scope, so each opened scope gets its own instance.
                case Reuse.InstancePerLifetimeScope:
                    builder.InstancePerLifetimeScope();
                    break;
                case Reuse.InstancePerMatchingLifetimeScope:
                    builder.InstancePerMatchingLifetimeScope(info.ScopeName);
                    break;
                // Any Reuse value not handled above fails the registration instead of falling back
                // to a default lifetime.
                default:
                    throw new NotSupportedException("Reuse type not supported: " + info.Reuse);
            }
        }

        public static void AddParameters<TLimit, TReflectionActivatorData, TStyle>(
            this IRegistrationBuilder<TLimit, TReflectionActivatorData, TStyle> builder, RegistrationInfo info)
            where TReflectionActivatorData : ReflectionActivatorData
        {
            if (info.Parameters != null)
            {
                foreach (var p in info.Parameters)
                {
                    // The library's own parameter types are translated one by one into Autofac's
                    // equivalents, and each matched type is handled once before moving on.
                    if (p is ResolvedParameter)
                    {
                        var parameter = (ResolvedParameter) p;
                        var key = new KeyedService(parameter.RegistrationKey, parameter.Type);

                        // This matches a constructor parameter only if its type is exactly the
                        // given type and the keyed service is registered; otherwise the parameter
                        // is left to ordinary resolution.
                        var param = new global::Autofac.Core.ResolvedParameter(
                            (pi, c) => pi.ParameterType == parameter.Type && c.IsRegisteredService(key),
                            (pi, c) => c.ResolveService(key));

                        builder.WithParameter(param);
                        continue;
                    }

                    if (p is TypedParameter)
                    {
                        var parameter = (TypedParameter) p;
                        // Passes the stored value for a parameter of that type, the same value on
                        // every activation.
                        builder.WithParameter(new global::Autofac.TypedParameter(parameter.Type, parameter.Value));
                        continue;
                    }

                    if (p is CustomParameter)
                    {
                        var parameter = (CustomParameter) p;
                        // This matches on the exact parameter type, and the value is produced by
                        // the resolver on each activation, using the IContainer resolved from the
                        // current context.
                        builder.WithParameter((pi, c) =>
                            {
                                return pi.ParameterType == parameter.Type;
                            },
                            (pi, c) =>
                            {
                                return parameter.ParameterResolver(c.Resolve<IContainer>());
                            });
                    }

                }
            }
        }

        public static void As<TLimit, TActivatorData, TRegistrationStyle>(
            this IRegistrationBuilder<TLimit, TActivatorData, TRegistrationStyle> builder, RegistrationInfo info, Type implementationType)
        {
            // A keyed registration is exposed only under its key, so an unkeyed Resolve of the
            // same type does not find it.
            if (info.Key != null)
            {
                builder.Keyed(info.Key, implementationType);
                return;
            }
            builder.As(implementationType);
        }
    }
}
