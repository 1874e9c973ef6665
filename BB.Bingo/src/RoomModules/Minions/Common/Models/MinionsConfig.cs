/*
 * Timing settings for minion animations. Durations are in milliseconds, each with a faster
 * variant, plus a progress update speed. In Default, for example, a normal move takes 650 ms and a
 * fast move 300 ms. Default is one shared static instance with public mutable fields, so writing
 * to it changes the values every holder of that reference sees.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models
{
    internal class MinionsConfig
    {
        public static readonly MinionsConfig Default = new MinionsConfig
        {
            CreatureReleaseDurationMs = 500,
            ProgressUpdateSpeed = 0.1f,
            CreatureMoveDurationMs = 650,
            CollectActionDurationMs = 550,

            FastCreatureMoveDurationMs = 300,
            FastCreatureReleaseDurationMs = 160,
            FastCollectActionDurationMs = 225
        };

        public int CreatureReleaseDurationMs;
        public float ProgressUpdateSpeed;
        public int CreatureMoveDurationMs;
        public int CollectActionDurationMs;

        public int FastCreatureMoveDurationMs;
        public int FastCreatureReleaseDurationMs;
        public int FastCollectActionDurationMs;
    }
}
