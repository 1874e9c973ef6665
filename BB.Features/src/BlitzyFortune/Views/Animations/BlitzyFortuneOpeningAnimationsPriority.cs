/*
 * Priority keys for RegisterOpeningAnimation. Values are implicit, from BlockUiStep = 0 to
 * MainFishGlowAnimation = 24, so inserting or moving a member renumbers every member after it.
 */
namespace BB.Features.BlitzyFortune.Views.Animations
{
    internal enum BlitzyFortuneOpeningAnimationsPriority
    {
        BlockUiStep,
        GreetingAnimation,
        CatPullsLeverFirstDayAnimation,
        FirstDayAnimation,
        ProgressRescueBreakAnimation,
        CatReactionOnFallbackAnimation,
        FallbackAnimation,
        CatPullsLeverNotFirstDayAnimation,
        UpdateProgressAnimation,
        MilestoneTransformsIntoPassedAnimation,
        MainFishNotFinalMilestoneAnimation,
        CollectMilestoneRewardAnimation,
        TransformProgressBarAnimation,
        ProgressRescueRefillAnimation,
        EncouragementAnimation,
        /// <summary>
        /// Shares its name with UnlockEliteWheelAnimationsPriority.OpenLockAnimation, but that
        /// member is 0 while this one is 15; the two enums are separate types.
        /// </summary>
        OpenLockAnimation,
        UnlockEliteWheelAnimation,
        FishTankSizeChangeAnimation,
        CollectFishRewardAnimation,
        HideRegularWheelAnimation,
        ShowFinalMilestoneWheelAnimation,
        UnblockUiStep,
        ActivateSpinButton,
        ShowDailyFact,
        MainFishGlowAnimation
    }
}
