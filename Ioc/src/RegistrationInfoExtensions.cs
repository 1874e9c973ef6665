/*
 * Adds generic and bulk forms of As on top of IAsRegistrationInfo. All of them funnel into the
 * wrapper's As(Type), so every service type lands in the same ImplementationTypes list in call
 * order.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Ioc
{
    public interface IAsRegistrationInfo<out T>
    {
        T As(Type interfaceType);
        T AsSelf();
    }

    public static class RegistrationInfoExtensions
    {
        /// <summary>
        /// There is one overload per wrapper kind, so As&lt;IFoo&gt;() hands back the caller's own
        /// fluent type.
        /// </summary>
        public static IResolveRegistrationInfo As<TInterface>(this IAsRegistrationInfo<IResolveRegistrationInfo> registrationInfo)
        {
            return registrationInfo.As(typeof(TInterface));
        }

        public static IDelegateRegistrationInfo As<TInterface>(this IAsRegistrationInfo<IDelegateRegistrationInfo> registrationInfo)
        {
            return registrationInfo.As(typeof(TInterface));
        }

        public static  IInstanceRegistrationInfo As<TInterface>(this IAsRegistrationInfo<IInstanceRegistrationInfo> registrationInfo)
        {
            return registrationInfo.As(typeof(TInterface));
        }

        /// <summary>
        /// Five service types at once (BB.Bingo's PvpModule registers its path resolver so).
        /// </summary>
        public static IResolveRegistrationInfo As<T1, T2, T3, T4, T5>(this IAsRegistrationInfo<IResolveRegistrationInfo> registrationInfo)
        {
            // Types are added in order from T1 to T5, and a repeated type is appended again.
            registrationInfo.As(typeof(T1));
            registrationInfo.As(typeof(T2));
            registrationInfo.As(typeof(T3));
            registrationInfo.As(typeof(T4));
            return registrationInfo.As(typeof(T5));
        }

        public static TRegistrationInfo As<TRegistrationInfo>(this TRegistrationInfo registration, Type[] types) 
            where TRegistrationInfo:IAsRegistrationInfo<TRegistrationInfo>
        {
            // An empty array leaves the registration unchanged, and a null array throws
            // NullReferenceException at the foreach.
            foreach (Type type in types)
            {
                registration.As(type);
            }

            return registration;
        }

        public static TRegistrationInfo AsImplementedInterfaces<TRegistrationInfo>(this TRegistrationInfo registration) 
            where TRegistrationInfo : IAsRegistrationInfo<TRegistrationInfo> , IRegistrationInfo
        {
            // Takes every interface of RegistrationType, including those inherited from base
            // types, but skips IDisposable. For class Foo : IFoo, IDisposable, only IFoo is added.
            foreach (var implementedInterface in registration.RegistrationInfo.RegistrationType
                .GetTypeInfo().ImplementedInterfaces.Where(i=>i!=typeof(IDisposable)))
            {
                registration.As(implementedInterface);
            }

            return registration;
        }
    }
}
