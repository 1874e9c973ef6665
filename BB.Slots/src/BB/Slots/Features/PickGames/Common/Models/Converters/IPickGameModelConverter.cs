/*
 * Generic contract turning a raw model of type TRaw into a PickGameModel, with a flag for restored
 * state.
 */
namespace BB.Slots.Features.PickGames.Common.Models.Converters
{
    internal interface IPickGameModelConverter<TRaw>
    {
        PickGameModel Convert(TRaw rawModel, bool isRestored);
    }
}
