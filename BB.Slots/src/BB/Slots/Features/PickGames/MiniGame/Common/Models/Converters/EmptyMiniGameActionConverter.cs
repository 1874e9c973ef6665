/*
 * Action converter that maps every input to Undefined, for mini games whose picks carry no action
 * meaning.
 */
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.MiniGame.Common.Models.Converters
{
    internal class EmptyMiniGameActionConverter : IPickGameActionConverter
    {
        public PickAction Convert(int action)
        {
            return PickAction.Undefined;
        }
    }
}
