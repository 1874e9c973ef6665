/*
 * Lists two teleport directions with explicit values, Forward 0 and Backwards 1, which
 * ITeleportMapView lookups take.
 */
namespace BB.Features.Dice.SnakesAndLadders.Views.Teleports
{
    internal enum TeleportType
    {
        Forward = 0,
        Backwards = 1
    }
}
