using BB.Features.Dice.Common.Sound;

namespace BB.Features.Dice.SnakesAndLadders.Sounds
{
    internal interface ISnakesAndLaddersSoundPlayer : IDiceSoundPlayer
    {
        void PlayCompleteMissionCelebrationSound();
    }
}
