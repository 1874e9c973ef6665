/*
 * Holds the constant scope name string for the Blast game.
 */
namespace BB.Features.Blast
{
    internal static class BlastFeature
    {
        public const string Scope = "BlastGame.Scope";
    }
}
