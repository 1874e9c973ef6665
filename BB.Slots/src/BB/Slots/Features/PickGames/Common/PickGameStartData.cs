/*
 * Subtype of PickGameData for starts, adding no fields beyond InitAmount.
 */
namespace BB.Slots.Features.PickGames.Common
{
    public class PickGameStartData : PickGameData
    {
    }

}
