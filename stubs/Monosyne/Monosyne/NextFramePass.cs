// Stand-in for the Monosyne game engine: the game's next-frame action pass, which can also be awaited.
using System;
using System.Collections.Generic;
using Monosyne.Threading;

namespace Monosyne
{
    /// <summary>Actions run once at the start of the next frame; awaiting the pass continues there.</summary>
    public class NextFramePass : List<Action>
    {
        public NextFrameAwaiter GetAwaiter() => new NextFrameAwaiter(this);
    }
}
