/*
 * Maps the raw integer pick action from the server onto the shared PickAction enum. Each of the
 * five game-specific values has a fixed counterpart.
 */
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.MiniGame.LuckyLady.Models.Converters
{
    internal class LuckyLadyActionConverter : IPickGameActionConverter
    {
        public PickAction Convert(int action)
        {
            // The integer is cast straight to the game enum, so any number not declared there
            // matches no case.
            switch ((LuckyLadyPickAction) action)
            {
                case LuckyLadyPickAction.Copper:
                    return PickAction.AddCopper;
                case LuckyLadyPickAction.Bronze:
                    return PickAction.AddBronze;
                case LuckyLadyPickAction.Silver:
                    return PickAction.AddSilver;
                case LuckyLadyPickAction.Gold:
                    return PickAction.AddGold;
                case LuckyLadyPickAction.All:
                    return PickAction.AddAll;
            }

            // Reached for every unmatched integer, for example a value the game enum does not
            // declare.
            return PickAction.Undefined;
        }
    }
}
