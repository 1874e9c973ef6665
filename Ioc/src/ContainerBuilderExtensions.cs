/*
 * Registers services on a ContainerBuilder. Each method builds a fluent wrapper around a new
 * RegistrationInfo, and Add appends that record to Registrations. The wrapper it returns keeps
 * editing that same record.
 */
using System;

namespace Ioc
{
    public static class ContainerBuilderExtensions
	{
	    public static IResolveRegistrationInfo Register(this ContainerBuilder builder, Type implementation)
	    {
	        return builder.Add(new ResolveRegistrationInfo(implementation, false));
	    }

	    public static IResolveRegistrationInfo Register<TService>(this ContainerBuilder builder)
        {
            return builder.Register(typeof(TService));
        }

	    public static IResolveRegistrationInfo Register<TInterface, TImplementation>(this ContainerBuilder container)
	        where TImplementation : TInterface
	    {
	        // Records TImplementation as RegistrationType and adds TInterface to its
	        // ImplementationTypes. The where clause rejects unrelated pairs at compile time.
	        return container.Register<TImplementation>().As<TInterface>();
	    }

	    public static IResolveRegistrationInfo RegisterGeneric(this ContainerBuilder builder, Type implementation)
	    {
	        return builder.Add(new ResolveRegistrationInfo(implementation, true));
	    }

	    public static IDelegateRegistrationInfo RegisterDelegate<TService>(this ContainerBuilder builder, Func<IContainer, TService> delegateFactory)
        {
            // The lambda adapts Func<IContainer,TService> to Func<IContainer,object>, because
            // delegate variance would not cover a value-type TService.
            return builder.Add(new DelegateRegistrationInfo(typeof(TService), c => delegateFactory(c)));
        }

	    public static IInstanceRegistrationInfo RegisterInstance<TService>(this ContainerBuilder builder, TService instance)
	        where TService : class
	    {
	        // Uses the static TService, not the instance's runtime type, so
	        // RegisterInstance<IFoo>(foo) records IFoo.
	        return builder.RegisterInstance(typeof(TService), instance);
	    }

	    public static IInstanceRegistrationInfo RegisterInstance(this ContainerBuilder builder, Type serviceType, object instance)
        {
            return builder.Add(new InstanceRegistrationInfo(serviceType, instance));
        }

	    private static T Add<T>(this ContainerBuilder builder, T info)
            where T : IRegistrationInfo
        {
            // The record is appended at once, so later fluent calls still edit it through the
            // shared reference. Nothing merges duplicates.
            builder.Registrations.Add(info.RegistrationInfo);
            return info;
        }
	}
}
