/*
 * Builds a selection-pick model of the constrained generic type from a spin result model.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.SelectionGames.Models;

namespace BB.Slots.Features.SelectionGames.Services
{
    internal interface ISelectionPickConverter<TModel> where TModel : ISelectionPickModel
    {
        TModel Convert(SpinResultModel spinResult);
    }
}
