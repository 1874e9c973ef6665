/*
 * Builds a Reel in a reels area from a game, a symbol model and an integer reel strip. reelsConfig
 * defaults to null.
 */
using System.Collections.Generic;
using BB.Features.ReelsEngine;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.Slots.Reels
{
    internal interface IReelFactory
    {
        Reel CreateReel(Monosyne.Game game, SymbolModel symbolModel, ContainerNode reelsArea,
            List<int> reelStrip, IReelsConfig reelsConfig = null);
    }
}
