/*
 * Keeps the ordered list of flow processors that modules register. Each processor is created
 * through its parameterless constructor and stays in registration order, and the list is exposed
 * read-only through Processors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Slots.Common.Flow.Modules.Common.Processors
{
    internal class FlowProcessorsProvider : IFlowProcessorsProvider, IFlowProcessorsRegistrator
    {
        #region -- Fields --

        private readonly List<IFlowProcessor> _processors;

        public IReadOnlyCollection<IFlowProcessor> Processors
        {
            get { return _processors; }
        }

        #endregion


        #region -- Constructors --

        public FlowProcessorsProvider()
        {
            _processors = new List<IFlowProcessor>();
        }

        #endregion


        #region -- Implementation --

        /// <summary>
        /// Appends to the end of the list. Nothing stops the same type from being added twice.
        /// </summary>
        public void AppendProcessor<T>() where T : IFlowProcessor, new()
        {
            IFlowProcessor processor = new T();

            _processors.Add(processor);
        }

        /// <summary>
        /// The new processor goes to the end of the list, not into the old one's position. If TOld
        /// is absent, the exception is thrown before TNew is created.
        /// </summary>
        public void ReplaceProcessor<TOld, TNew>()
            where TOld : IFlowProcessor
            where TNew : IFlowProcessor, new()
        {
            RemoveProcessor<TOld>();

            IFlowProcessor processor = new TNew();

            _processors.Add(processor);
        }

        /// <summary>
        /// Only the first match is removed. The `is T` test also matches subclasses of T. If
        /// nothing matches, an exception is thrown.
        /// </summary>
        public void RemoveProcessor<T>() where T : IFlowProcessor
        {
            IFlowProcessor processor = _processors.FirstOrDefault(m => m is T);

            if (processor == null)
            {
                throw new Exception("No appended processor found to remove!");
            }

            _processors.Remove(processor);
        }

        #endregion
    }
}
