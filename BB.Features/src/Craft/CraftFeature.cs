/*
 * Holds the craft feature's scope name as an internal string constant.
 */
namespace BB.Features.Craft
{
    internal static class CraftFeature
    {
        public const string Scope = "CraftGame.Scope";
    }
}
