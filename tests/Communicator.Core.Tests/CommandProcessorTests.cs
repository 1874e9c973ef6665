/*
 * Checks that a command processor finds its private methods marked with CommandHandler and files
 * them under their command type, and leaves unmarked methods out.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Communicator.Core.Tests
{
    public class CommandProcessorTests
    {
        public class Ping
        {
            public int Value;
        }

        private class Processor : CommandProcessorBase
        {
            public Processor() : base(null)
            {
            }

            [CommandHandler(typeof(Ping))]
            private Task<object> Echo(object command) => Task.FromResult<object>(((Ping) command).Value + 1);

            [CommandHandler(typeof(Ping))]
            private Task<object> Twice(object command) => Task.FromResult<object>(((Ping) command).Value * 2);

            /// <summary>
            /// It has the handler signature but no attribute, so it must not appear among the
            /// handlers.
            /// </summary>
            private Task<object> NotAHandler(object command) => Task.FromResult<object>(null);
        }

        [Fact]
        public async Task Marked_methods_handle_commands_of_their_type()
        {
            var processor = new Processor();

            var handlers = processor.Handlers[typeof(Ping)];
            var results = await Task.WhenAll(handlers.Select(h => h(new Ping { Value = 5 })));

            // Ping is the only key, and it holds two handlers. The results 5 + 1 = 6 and 5 × 2 =
            // 10 are sorted before the comparison because the test doesn't depend on handler
            // order.
            Assert.Single(processor.Handlers);
            Assert.Equal(new object[] { 6, 10 }, results.OrderBy(r => (int) r));
        }
    }
}
