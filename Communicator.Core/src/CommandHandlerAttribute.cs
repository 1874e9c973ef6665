using System;

namespace Communicator.Core
{
    /// <summary>
    /// Specifies a required command handler on command processor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandHandlerAttribute : Attribute
    {
        /// <summary>
        /// Read by CommandProcessorBase to choose which handler queue a method marked with this
        /// attribute joins.
        /// </summary>
        private readonly Type _commandType;

        /// <summary>
        /// Marks a handler of commands of the given type.
        /// </summary>
        public CommandHandlerAttribute(Type commandType)
        {
            _commandType = commandType;
        }

        /// <summary>
        /// Gets the command type.
        /// </summary>
        public Type CommandType { get { return _commandType; } }
    }
}
