/*
 * Holds the scope name string constant for the pick-pack game.
 */
namespace BB.Features.PickPack
{
    internal static class PickPackFeature
    {
        public const string Scope = "PickPackGame.Scope";
    }
}
