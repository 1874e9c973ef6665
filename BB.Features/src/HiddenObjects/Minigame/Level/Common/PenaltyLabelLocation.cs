/*
 * Names the four corners a penalty label can take; passed to
 * IHiddenObjectsPenaltyView.SetPenaltyLocation.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Common
{
    internal enum PenaltyLabelLocation
    {
        UpLeft,
        UpRight,
        DownLeft,
        DownRight
    }
}
