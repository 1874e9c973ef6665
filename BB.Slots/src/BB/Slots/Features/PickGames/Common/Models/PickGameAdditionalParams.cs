/*
 * Declares an empty internal class with no fields or members.
 */
namespace BB.Slots.Features.PickGames.Common.Models
{
    internal class PickGameAdditionalParams
    {
       
    }
}
