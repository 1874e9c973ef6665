/*
 * Subtype of PickGameData for restores, adding no fields beyond InitAmount.
 */
namespace BB.Slots.Features.PickGames.Common
{
    public class PickGameRestoreData : PickGameData
    {
    }
}
