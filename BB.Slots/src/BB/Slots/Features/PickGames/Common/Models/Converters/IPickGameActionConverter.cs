/*
 * Contract for mapping a raw integer action code to a PickAction value.
 */
namespace BB.Slots.Features.PickGames.Common.Models.Converters
{
    internal interface IPickGameActionConverter
    {
        PickAction Convert(int action);
    }
}
