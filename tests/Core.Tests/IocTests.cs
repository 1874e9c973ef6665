/*
 * Exercises the container wrapper over Autofac. It covers singletons, resolving unregistered
 * concrete types through their constructors, and the container resolving itself. It also covers
 * tagged and untagged child scopes with registrations of their own, keyed registrations passed as
 * constructor parameters, and resolving every implementation as a collection.
 */
using System.Collections.Generic;
using System.Linq;
using Ioc;
using Ioc.Autofac;
using Xunit;

namespace Core.Tests
{
    public class IocTests
    {
        public interface IClock { }
        public class Clock : IClock { }
        /// <summary>
        /// Never registered in the first test, which resolves it anyway and expects its IClock
        /// argument to come from the container.
        /// </summary>
        public class Unregistered
        {
            public Unregistered(IClock clock) { Clock = clock; }
            public IClock Clock { get; }
        }
        public interface IPlugin { }
        public class PluginA : IPlugin { }
        public class PluginB : IPlugin { }
        public class Session { }

        [Fact]
        public void Container_resolves_registered_and_unregistered_types_and_opens_named_scopes()
        {
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                builder.Register<IClock, Clock>().SingleInstance();
                // Session gets one instance per scope tagged "Authenticated", so two resolves
                // inside such a scope return the same object.
                builder.Register<Session>().InstancePerMatchingLifetimeScope("Authenticated");
                builder.Build();

                var clock = container.Resolve<IClock>();
                Assert.Same(clock, container.Resolve<IClock>());
                Assert.Same(clock, container.Resolve<Unregistered>().Clock);
                // The container is registered as itself, and a scope resolves IContainer to the
                // scope, so code asking for IContainer gets the one it runs in.
                Assert.Same(container, container.Resolve<IContainer>());
                Assert.True(container.RegistrationsCount() > 0);

                // The lambda adds registrations that only this scope sees, here a string instance.
                using (var scope = container.OpenScope("Authenticated", b => b.RegisterInstance("scoped")))
                {
                    Assert.Equal("Authenticated", scope.Tag);
                    Assert.Same(scope, scope.Resolve<IContainer>());
                    Assert.Same(scope.Resolve<Session>(), scope.Resolve<Session>());
                    Assert.Equal("scoped", scope.Resolve<string>());

                    // A built scope takes later registrations of its own; the root doesn't see them.
                    var update = scope.CreateBuilder();
                    update.Register<IPlugin, PluginA>();
                    update.Build();
                    Assert.IsType<PluginA>(scope.Resolve<IPlugin>());
                    Assert.Null(container.TryResolve<IPlugin>());
                }
                using (var unnamed = container.OpenScope(b => b.RegisterInstance("unnamed")))
                    Assert.Equal("unnamed", unnamed.Resolve<string>());
                // Outside its named scope the session can't be resolved.
                Assert.Null(container.TryResolve<Session>());
            }
        }

        [Fact]
        public void Keyed_parameters_and_implicit_collections_follow_the_registrations()
        {
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                builder.Register<IPlugin, PluginA>();
                builder.Register<IPlugin, PluginB>();
                // Clock is registered only under the key "special", so an unkeyed IClock resolve
                // returns null.
                builder.Register<Clock>().Keyed("special").As<IClock>().SingleInstance();
                // The ResolvedParameter fills Unregistered's IClock argument from the "special"
                // key, so it gets the same singleton that ResolveKeyed returns.
                builder.Register<Unregistered>().WithParameter(new ResolvedParameter(typeof(IClock), "special"));
                builder.RegisterDelegate<Session>(c => new Session()).SingleInstance();
                builder.Build();

                // Resolving IEnumerable<IPlugin> yields every registration, in the order they were
                // registered.
                var plugins = container.Resolve<IEnumerable<IPlugin>>().Select(p => p.GetType()).ToList();
                Assert.Equal(new[] { typeof(PluginA), typeof(PluginB) }, plugins);
                // Last registration wins for a single resolve.
                Assert.IsType<PluginB>(container.Resolve<IPlugin>());
                Assert.Null(container.TryResolve<IClock>());
                Assert.Same(container.ResolveKeyed<IClock>("special"), container.Resolve<Unregistered>().Clock);
                // A delegate registered as SingleInstance runs its factory once and hands back
                // that instance on every resolve.
                Assert.Same(container.Resolve<Session>(), container.Resolve<Session>());
            }
        }
    }
}
