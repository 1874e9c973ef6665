/*
 * Holds the dice game scope name as a compile-time string constant for use inside the assembly.
 */
namespace BB.Features.Dice.Common
{
    internal static class DiceFeature
    {
        public const string Scope = "DiceGame.Scope";
    }
}
