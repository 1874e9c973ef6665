/*
 * Describes one input of a flow task: the node type that supplies it, the result type it expects,
 * and a predicate that the result must pass.
 */
using System;

namespace BB.Slots.Common.Flow.Graph
{
    public class FlowTaskParameter
    {
        public readonly Type NodeType;
        public readonly Type ResultType;
        public readonly Func<object, bool> Predicate;

        public FlowTaskParameter(Type nodeType, Type resultType, Func<object, bool> predicate)
        {
            NodeType = nodeType;
            ResultType = resultType;
            Predicate = predicate;
        }
    }
}
