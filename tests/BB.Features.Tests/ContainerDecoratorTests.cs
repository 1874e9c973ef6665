/*
 * Checks the container's decorating registrations in two separate containers, each disposed by its
 * using block. A service registered for decorating, with no decorator, resolves to its own
 * implementation. Once a decorator is registered, resolving goes through it, and LoudGreeter's
 * upper-casing shows that the inner Greeter was wrapped.
 */
using BB.Features.Composition.Infra;
using Ioc;
using Ioc.Autofac;
using Xunit;

namespace BB.Features.Tests
{
    public class ContainerDecoratorTests
    {
        public interface IGreeter
        {
            string Greet();
        }

        public class Greeter : IGreeter
        {
            public string Greet() => "hello";
        }

        public class LoudGreeter : IGreeter
        {
            private readonly IGreeter _inner;

            public LoudGreeter(IGreeter inner) => _inner = inner;

            /// <summary>
            /// Wraps the inner greeter and upper-cases its reply, so "hello" becomes "HELLO".
            /// </summary>
            public string Greet() => _inner.Greet().ToUpperInvariant();
        }

        [Fact]
        public void ADecoratedServiceResolvesThroughItsDecoratorsAndAloneWithoutThem()
        {
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                builder.RegisterForDecorating<IGreeter, Greeter>();
                builder.Build();
                // With no decorator registered, the resolved instance is the Greeter itself, not a
                // wrapper.
                Assert.IsType<Greeter>(container.Resolve<IGreeter>());
            }

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                builder.RegisterForDecorating<IGreeter, Greeter>();
                builder.RegisterDecorator<IGreeter, LoudGreeter>();
                builder.Build();
                // "HELLO" can only come from LoudGreeter wrapping Greeter, so the decorator
                // received the decorated service as its inner greeter.
                Assert.Equal("HELLO", container.Resolve<IGreeter>().Greet());
            }
        }
    }
}
