/*
 * Converts raw pick-game data into a selection-game model of the type argument, which must
 * implement ISelectionGameModel.
 */
using BB.Slots.Features.PickGames.Common;
using BB.Slots.Features.SelectionGames.Models;

namespace BB.Slots.Features.SelectionGames.Services
{
    internal interface ISelectionGameModelConverter<TModel> where TModel : ISelectionGameModel
    {
        TModel Convert(PickGameData data);
    }
}
