/*
 * Pairs a loaded value with the content node it came from, so that disposing it releases that
 * node's usage and may unload its content.
 */
using System;

namespace ContentSystem.Resources
{
    internal class Resource<T> : IDisposable
    {
        public T Value { get; }
        public ContentNode ContentNode { get; }


        public Resource(T value, ContentNode contentNode)
        {
            ContentNode = contentNode;
            Value = value;
        }


        public void Dispose()
        {
            ContentNode.Dispose();
        }
    }
}
