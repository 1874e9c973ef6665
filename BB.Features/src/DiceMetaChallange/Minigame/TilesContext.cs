/*
 * Holds two parameterless async events for tile code to share; each is created with the instance
 * and never replaced.
 */
using BB.Features.DiceMetaChallange.Infrastructure;
using Core.Utils;
using Facebook.Common;

namespace BB.Features.DiceMetaChallange.Minigame
{
    public class TilesContext : ITilesContext
    {
        public AsyncEvent OnExtraDiceThrown { get; } = new AsyncEvent();

        public AsyncEvent OnPinJumpedInEvent { get; } = new AsyncEvent();
    }
}
