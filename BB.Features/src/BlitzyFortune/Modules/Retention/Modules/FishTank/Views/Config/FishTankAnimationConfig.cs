
/*
 * Data shapes for the fish tank animation config: a delay in milliseconds after the fish jump, and
 * a gaze direction and idle animation type for each ordinary fish.
 */
namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views.Config
{
    internal class FishTankAnimationConfig
    {
        public int DelayForFollowingAnimationsAfterFishJumpMs;

        public OrdinaryFishViewConfig[] OrdinaryFishes;
    }

    internal class OrdinaryFishViewConfig
    {
        public string GazeDirection;
        public string IdleAnimationType;
    }
}
