using System;
using Ioc;

namespace BB.Features.Composition.Infra
{
    /// <summary>
    /// The call form WithResolveNamedParameter(paramType:, componentKey:) that BB.Bingo's round mini-games
    /// module uses; forwards to ContainerExtensions.WithResolveNamedParameter(parameterType, resolveKey).
    /// </summary>
    public static class ResolveNamedParameterExtensions
    {
        public static TResult WithResolveNamedParameter<TResult>(this IParameterRegistrationInfo<TResult> registration, Type paramType, string componentKey)
            => ContainerExtensions.WithResolveNamedParameter(registration, parameterType: paramType, resolveKey: componentKey);
    }
}
