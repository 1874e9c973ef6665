/*
 * Chooses the goalkeeper's reaction to a kick from aim progress, outcome and boost flag. A boosted
 * scoring kick makes it duck, and any other kick makes it jump to a state looked up in the config.
 */
using System.Threading.Tasks;
using Core.Utils;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views;
using System.Linq;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units
{
    internal class WomenSoccerGoalkeeperUnit : IWomenSoccerGoalkeeperUnit
    {
        private readonly IWomenSoccerGoalkeeperView _goalkeeperView;
        private readonly WomenSoccerConfig _config;
        private readonly System.Random _random;

        public WomenSoccerGoalkeeperUnit(
            IWomenSoccerGoalkeeperView goalkeeperView,
            WomenSoccerConfig config,
            System.Random random)
        {
            _goalkeeperView = goalkeeperView;
            _config = config;
            _random = random;
        }

        public void SetIdleState()
        {
            _goalkeeperView.SetIdleState();
        }

        public Task ReactOnBallKickAsync(float aimProgress, bool userWillScore, bool isBoostActive)
        {
            // Ducks only when both hold; a boosted kick that misses still jumps.
            if (isBoostActive && userWillScore)
            {
                return _goalkeeperView.SetDuckStateAsync();
            }
            else
            {
                return JumpAsync(aimProgress, userWillScore);
            }
        }

        private Task JumpAsync(float aimProgress, bool userWillScore)
        {
            if (userWillScore)
            {
                // For a goal, the first bracket whose AimProgress reaches the progress lists
                // possible states, and one is chosen at random; the list must be non-empty.
                var states = _config.GoalkeeperGoalStates.First(x => aimProgress <= x.AimProgress).StateIndexes;
                var randomStateIndex = _random.Next(states.Length);

                return _goalkeeperView.SetJumpStateAsync(states[randomStateIndex]);
            }
            else
            {
                // For a miss, the bracket maps to one fixed state, so equal progress gives the
                // same jump.
                var stateIndex = _config.GoalkeeperStates.First(x => aimProgress <= x.AimProgress).StateIndex;
                return _goalkeeperView.SetJumpStateAsync(stateIndex);
            }           
        }
    }
}
