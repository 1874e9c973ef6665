/*
 * Turns the registrations collected by the library's ContainerBuilder into Autofac registrations
 * when Build is called. Built from a lifetime scope, it fills a fresh Autofac builder and then
 * adds the result to that scope's registry. Built from an existing Autofac builder, such as the
 * one handed to a scope's configuration callback, it only adds to that builder, and its owner
 * builds it.
 */
using System;
using Autofac;
using Autofac.Builder;
using ContainerBuilder = Ioc.ContainerBuilder;

namespace Ioc.Autofac
{
    internal class AutofacContainerBuilder : ContainerBuilder
    {
        private readonly ILifetimeScope _container;
        private readonly global::Autofac.ContainerBuilder _builder;

        public AutofacContainerBuilder(ILifetimeScope container)
        {
            _container = container;
            _builder = new global::Autofac.ContainerBuilder();
        }

        public AutofacContainerBuilder(global::Autofac.ContainerBuilder builder)
        {
            // A null scope makes Build skip the Update step, because the caller builds the wrapped
            // builder itself.
            _container = null;
            _builder = builder;
        }

        public override void Build()
        {
            foreach (var info in Registrations)
            {
                if (info.ResolveType == ResolveType.Instance)
                    _builder.RegisterInstance(info.Instance)
                        .BuildRegistration(info);
                else if (info.ResolveType == ResolveType.Delegate)
                {
                    // The delegate gets the IContainer registered in the scope it is resolved
                    // through, not the raw Autofac context, so user factories see only the
                    // library's interface.
                    Func<IComponentContext, object> creator = r =>
                    {
                        return info.Delegate(r.Resolve<IContainer>());
                    };
                    _builder.Register(r => creator(r.Resolve<IComponentContext>()))
                        .BuildRegistration(info);
                }
                else if (info.ResolveType == ResolveType.Resolve)
                {
                    // Open generic types need RegisterGeneric; RegisterType would register only
                    // the closed type given.
                    if (!info.IsGeneric)
                    {
                        var builder = _builder.RegisterType(info.RegistrationType);
                        builder.BuildRegistration(info);
                        builder.AddParameters(info);
                    }
                    else
                    {
                        var builder = _builder.RegisterGeneric(info.RegistrationType);
                        builder.BuildRegistration(info);
                        builder.AddParameters(info);
                    }
                }
            }
            // Only the scope-backed form pushes the new registrations into the live registry, so
            // they become visible there after Build returns.
            if (_container != null)
            {
                _builder.Update(_container.ComponentRegistry);
            }
        }
    }
}
