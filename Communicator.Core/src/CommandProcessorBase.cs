/*
 * Scans the instance's non-static methods marked with CommandHandlerAttribute and builds a table
 * from command type to a queue of handler delegates. Each delegate calls its method on this
 * instance by reflection, passing the command as the only argument. Several handlers for one type
 * share one queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Communicator.Core
{
    /// <summary>
    /// Provides base functions for command processor.
    /// </summary>
    public abstract class CommandProcessorBase
    {
        /// <summary>
        /// Gets the command handler table.
        /// </summary>
        public readonly Dictionary<Type, Queue<Func<object, Task<object>>>> Handlers = new Dictionary<Type, Queue<Func<object, Task<object>>>>();

        /// <summary>
        /// The game engine instance
        /// </summary>
        protected readonly Monosyne.GameV3 _game;

        /// <summary>
        /// Initalize a new empty processor.
        /// </summary>
        protected CommandProcessorBase(Monosyne.GameV3 game)
        {
            InitHandlers();
            // The table is built before this assignment, and building it never reads _game.
            _game = game;
        }

        private void AddHandler(Type type, Func<object, Task<object>> handler)
        {
            Queue<Func<object, Task<object>>> queue;
            // The first handler for a type creates its queue with capacity one, and later handlers
            // for that type are queued behind it.
            if (!Handlers.TryGetValue(type, out queue))
            {
                queue = new Queue<Func<object, Task<object>>>(1);
                Handlers[type] = queue;
            }

            queue.Enqueue(handler);
        }

        /// <summary>
        /// Initializes command handler list for this processor.
        /// </summary>
        private void InitHandlers()
        {
            Handlers.Clear();

            foreach (var kvp in GetType().GetRuntimeMethods().Where(mi => !mi.IsStatic && mi.GetCustomAttributes(true).Any(attr => attr is CommandHandlerAttribute))
                .Select(method =>
                {
                    var attrs = method.GetCustomAttribute<CommandHandlerAttribute>(true);
                    // Each marked method must take one parameter and return Task<object>, because
                    // the Invoke result is cast to that type when the delegate runs.
                    return attrs != null ? new Tuple<Type, Func<object, Task<object>>>(attrs.CommandType, command => (Task<object>)method.Invoke(this, new object[] { command })) : null;
                }))
            {
                AddHandler(kvp.Item1, kvp.Item2);
            }
        }
    }
}
