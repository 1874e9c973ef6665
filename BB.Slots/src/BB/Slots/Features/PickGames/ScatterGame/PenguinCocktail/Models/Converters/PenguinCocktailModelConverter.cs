/*
 * Entry-point converter for penguin cocktail scatter frames. Each call builds a fresh internal
 * converter from the raw frame and restore flag and returns its result.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Models.Converters
{
    internal class PenguinCocktailModelConverter : IPickGameModelConverter<ScatterGameFrameModel>
    {
        public PickGameModel Convert(ScatterGameFrameModel rawModel, bool isRestored)
            => new PenguinCocktailInternalConverter(rawModel, isRestored).Convert();
    }
}
