// Stand-in for the Monosyne game engine: a node's children in draw order, and the visible ones as an array with its count.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Monosyne.Scene.V3
{
    public class SortedNodes : IReadOnlyList<AbstractNode>
    {
        private readonly List<AbstractNode> _nodes;

        private ComponentsArray<AbstractNode> _visibleComponents;


        public SortedNodes(List<AbstractNode> nodes)
        {
            _nodes = nodes;
            var visible = nodes.Where(n => n.Visible).ToArray();
            _visibleComponents = new ComponentsArray<AbstractNode> { Collection = visible, Count = visible.Length };
        }


        /// <summary>By reference, as the engine hands its own array out.</summary>
        public ref ComponentsArray<AbstractNode> VisibleComponents => ref _visibleComponents;

        public int Count => _nodes.Count;

        public AbstractNode this[int index] => _nodes[index];

        public IEnumerator<AbstractNode> GetEnumerator() => _nodes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }


    public struct ComponentsArray<T>
    {
        public T[] Collection;

        public int Count;
    }
}
