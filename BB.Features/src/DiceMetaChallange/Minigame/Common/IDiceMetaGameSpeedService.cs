/*
 * Tracks whether fast mode is on. Two enable methods switch it, and CorrectDuration adjusts
 * durations accordingly.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Common
{
    public interface IDiceMetaGameSpeedService
    {
        bool SpeedIncreased { get; }
        int CorrectDuration(int duration);
        void EnableNormalMode();
        void EnableFastMode();
    }
}
