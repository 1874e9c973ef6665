/*
 * Holds an island index and a float offset, both readable and writable.
 */
using System;

namespace BB.App.Facelift.World
{
    public interface IIslandOffsetHolder
    {
        Int32 Index { get; set; }
        Single Offset { get; set; }
    }
}
