/*
 * Holds the scope name string constant for the pick-crab game.
 */
namespace BB.Features.PickCrab
{
    internal static class PickCrabFeature
    {
        public const string Scope = "PickCrabGame.Scope";
    }
}
