/*
 * Configures how PvP popups show and hide. The factory adds a default setup step that hides the
 * parent both when showing and when hiding, and shows rewards when showing. It can also add a
 * snapshot and an overlay. The extension method adds a fade on top of any options a behavior
 * already has.
 */
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using BB.Features.Rewards.Command;
using BB.Features.Utils.Showing;

namespace BB.Features.Pvp
{
    internal class PvpShowingBehaviorFactory : ShowingBehaviorFactory
    {
        public PvpShowingBehaviorFactory(ISetupRewardsComponentCommand setupRewardsComponentCommand) 
            : base(setupRewardsComponentCommand)
        {
        }

        public PvpShowingBehaviorFactory SetupDefaultSettings(bool withSnapshot = true, bool withFade = false)
        {
            Setup(behavior =>
            {
                const ShowingBehaviorOptions optionsMask = ShowingBehaviorOptions.FullyHideParent; 
                
                // Assigned with = rather than |=, so options set before this step are replaced.
                // With withSnapshot true and withFade false, the result is FullyHideParent |
                // ShowRewards | ShowSnapshot.
                behavior.ShowOptions = optionsMask | ShowingBehaviorOptions.ShowRewards;
                behavior.HideOptions = optionsMask;
                
                if (withSnapshot)
                {
                    behavior.ShowOptions |= ShowingBehaviorOptions.ShowSnapshot;
                }

                if (withFade)
                {
                    behavior.ShowOptions |= ShowingBehaviorOptions.ShowOverlay;
                }
            });
            
            return this;
        }
    }

    internal static class PvpShowingBehaviorUtils
    {
        public static void SetupFadeInOut(this GenericShowingBehavior behavior)
        {
            behavior.ShowOptions |= ShowingBehaviorOptions.ShowFade;
            behavior.HideOptions |= ShowingBehaviorOptions.HideFade | ShowingBehaviorOptions.FullyHideParent;
            // Uses |= so existing flags stay. 500 goes in the same duration slot that the rules
            // command fills with milliseconds, and the fade moves between 0 and 0.8.
            behavior.FadeInSettings = new FadeAnimationSettings(500f, 0f, 0.8f);
            behavior.FadeOutSettings = new FadeAnimationSettings(500f, 0.8f, 0f);
        }
    }
}
