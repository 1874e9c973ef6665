/*
 * Builds showing behaviors for chef screens. The defaults are show and hide flags plus scaling
 * settings. Fluent options can add a full-screen flag or an open-animation show part. Each With
 * method changes this factory and returns it, so calls can be chained before the factory is used.
 */
using BB.Features.Rewards.Command;
using BB.Features.Utils.Showing;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using BB.Features.Chef.Popup;
using static BB.UI.ShowingBehavior.ShowingBehaviorOptions;

namespace BB.Features.Chef.Common;

internal class ChefShowingBehaviorFactory : ShowingBehaviorFactory
{
    private const float DefaultMinScale = 0.75f;
    private const float DefaultMaxAspectRatio = 1.7786666f;

    public ChefShowingBehaviorFactory(ISetupRewardsComponentCommand setupRewardsComponentCommand) : base(setupRewardsComponentCommand)
    {
        Setup(SetupDefaultOptions);
    }

    public ChefShowingBehaviorFactory WithFullScreen()
    {
        // Uses |= so the full-screen flag is added to ShowOptions instead of replacing the flags
        // the default setup sets.
        Setup(b => b.ShowOptions |= UseFullScreen);
        return this;
    }

    public ChefShowingBehaviorFactory WithOpenAnimation(bool playIntroSound)
    {
        // The added show part calls PlayOpenAnimationAsync on the popup and passes through whether
        // the intro sound plays.
        AddShowPart(PartDescription.ForAsyncFunc<IChefPopup>(controller => controller.PlayOpenAnimationAsync(playIntroSound)));
        return this;
    }

    private static void SetupDefaultOptions(GenericShowingBehavior behavior)
    {
        behavior.ShowOptions = DeferDelayed | ShowActive;
        behavior.HideOptions = DeferDisable | HideNonVisible;
        // Only the first and last arguments are named constants; the two middle values are fixed
        // here.
        behavior.ScalableSettings = new ScalableSettings(DefaultMinScale, 1f, 1.3333334f, DefaultMaxAspectRatio);
    }
}
