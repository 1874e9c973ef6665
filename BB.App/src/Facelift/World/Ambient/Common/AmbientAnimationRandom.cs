/*
 * Supplies the random timing and random choice for ambient animations, using the game's random
 * source and frame pulse. WaitNextTriggerAsync waits a random delay and then rolls against the
 * trigger's probability, repeating until a roll succeeds or the token is cancelled. The _initial
 * flag is shared by every call on the instance, so only the first wait ever uses the initial delay
 * range, for any trigger. NextAnimationIndex makes a weighted pick within a group.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.World.Ambient.Models;
using BB.Utils;
using Monosyne;

namespace BB.App.Facelift.World.Ambient.Common
{
    public class AmbientAnimationRandom : IAmbientAnimationRandom
    {
        private readonly Game _game;
        private bool _initial;

        public AmbientAnimationRandom(Game game)
        {
            _game = game;
            _initial = true;
        }

        public async Task WaitNextTriggerAsync(AmbientAnimationTrigger trigger, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                // The first pass of the first call uses the initial delay range; every later pass
                // uses the cooldown range.
                var delay = _initial ? _game.Random.Next(trigger.MinInitialDelay, trigger.MaxInitialDelay) : _game.Random.Next(trigger.MinCooldown, trigger.MaxCooldown);
                _initial = false;

                await MonosyneTimer.WaitSafeAsync(delay, _game.FramePulse, token);

                // Probability works as a percent: with 30, the roll from Next(0, 100) must come
                // out below 30 to break out and trigger.
                if (_game.Random.Next(0, 100) < trigger.Probability)
                {
                    break;
                }
            }
        }

        public int NextAnimationIndex(AmbientAnimationGroup group)
        {
            // Weighted pick: with weights 2, 3 and 5 (total 10), a draw of 0 to 1 gives index 0, 2
            // to 4 gives 1, and 5 to 9 gives 2.
            var next = _game.Random.Next(0, group.TotalWeight);
            var max = 0;

            for (var i = 0; i < group.Animations.Count; i++)
            {
                max += group.Animations[i].Weight;
                if (next < max)
                {
                    return i;
                }
            }

            // Reached when no running sum passes the draw, for example with an empty Animations
            // list.
            return -1;
        }
    }
}
