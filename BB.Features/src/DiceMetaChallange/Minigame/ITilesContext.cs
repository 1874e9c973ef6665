/*
 * Exposes async events for an extra die being thrown and for the pin jumping in.
 */
using Core;
using Core.Utils;
using Facebook.Common;

namespace BB.Features.DiceMetaChallange.Minigame
{
    public interface ITilesContext
    {
        AsyncEvent OnExtraDiceThrown { get; }
        AsyncEvent OnPinJumpedInEvent { get; }
    }
}
