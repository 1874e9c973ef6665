/*
 * Builds UI components from indexed child nodes of a scene container. FindIndexed returns index
 * and node pairs for children matching a name prefix. Each pair goes through the caller's factory
 * and then the optional setup callback. The results come back either as a list sorted by index or
 * as a dictionary keyed by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.SaveUpGame
{
    internal static class SaveUpComponentUtils
    {
        /// <summary>
        /// The pairs are sorted by ascending index, so list position follows index order, not scene
        /// order. For example, indices 3, 1 and 2 yield components for 1, 2 and 3 in that order.
        /// The list capacity is preset from the pair count.
        /// </summary>
        public static List<TComponent> CreateList<TComponent>(
            this ContainerNode              rootNode,
            string                     prefix,
            Func<int, AbstractNode, TComponent> componentFactory,
            Action<int, TComponent>    componentSetup = null)
        {
            var indexedChildren = rootNode.FindIndexed<AbstractNode>(prefix);
            return indexedChildren
                .OrderBy(kvp => kvp.Key)
                .Select(kvp => Create(kvp, componentFactory, componentSetup))
                .ToList(indexedChildren.Count);
        }

        public static Dictionary<int, TComponent> CreateDictionary<TComponent>(
            this ContainerNode              rootNode,
            string                     prefix,
            Func<int, AbstractNode, TComponent> componentFactory,
            Action<int, TComponent>    componentSetup = null)
        {
            // No sorting is done here, because each component is looked up by its index key.
            return rootNode.FindIndexed<AbstractNode>(prefix)
                .ToDictionary(kvp => kvp.Key, kvp => Create(kvp, componentFactory, componentSetup));
        }
        
        /// <summary>
        /// The factory runs before the setup callback, and both receive the same index. When setup
        /// is null, only the factory runs.
        /// </summary>
        private static TComponent Create<TComponent>(
            KeyValuePair<int, AbstractNode> idNodePair,
            Func<int, AbstractNode, TComponent> componentFactory,
            Action<int, TComponent>    componentSetup = null)
        {
            var component = componentFactory(idNodePair.Key, idNodePair.Value);
            componentSetup?.Invoke(idNodePair.Key, component);
            return component;
        }
    }
}
