// Stand-in for the Monosyne game engine: which of a node's draw passes run; nothing is drawn here.
using System;

namespace Monosyne.Scene.V3
{
    public static class DrawMode
    {
        [Flags]
        public enum Flags
        {
            None = 0,
            All = ~0
        }
    }
}
