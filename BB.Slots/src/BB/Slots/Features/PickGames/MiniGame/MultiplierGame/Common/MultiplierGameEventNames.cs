/*
 * Builds node state names from a multiplier and a progressive level, e.g. multiplier 5 at level 2
 * gives "x5_2".
 */
namespace BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Common
{
  internal static class MultiplierGameEventNames
  {
    public const string MultiplierState = "x{0}_{1}";

    public static string GetMultiplierState(int progressiveLevel, int multiplier) =>
      string.Format(MultiplierState, multiplier, progressiveLevel);
  }
}
