/*
 * Timing settings, in milliseconds, for the dice animations, with a static Default instance used
 * when no other config is supplied.
 */
namespace BB.Bingo.RoomModules.Dice.Common.Models
{
    internal class DiceConfigModel
    {
        public static DiceConfigModel Default = new DiceConfigModel
        {
            DelayBeforeHidingMs = 1000,
            EmptyBarFillsInMs = 1000,
            DelayBetweenDiceFlyingMs = 100,
            IncreaseDurationMs = 500
        };

        public int DelayBeforeHidingMs;
        public int EmptyBarFillsInMs;
        public int DelayBetweenDiceFlyingMs;
        public int IncreaseDurationMs;
    }
}
