/*
 * Holds the scope name strings for the PickPack and Dice save-up games.
 */
namespace BB.Features.SaveUpGame
{
    internal static class SaveUpScopeConstants
    {
        public const string PickPackScope = "PickPack";
        public const string DiceScope = "Dice";
    }
}
