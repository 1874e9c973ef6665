/*
 * Turns a delegate into a composition module; Load just passes the container builder to it.
 */
using System;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.Common.Composition
{
    public sealed class ModuleSource : ICompositionModule
    {
        /// <summary>
        /// Holds the registrations; it runs each time Load is called.
        /// </summary>
        private readonly Action<ContainerBuilder> _buildFunc;

        public ModuleSource(Action<ContainerBuilder> buildFunc)
        {
            _buildFunc = buildFunc;
        }

        public void Load(ContainerBuilder builder)
        {
            _buildFunc(builder);
        }
    }
}
