/*
 * A cat character view whose animations come back as actions for the caller to run and sequence
 * rather than playing straight away. The only member that acts at once is ShowWelcomeBackTooltip.
 * Several animations come as a pair of a start action and a waitSet action, and the greeting
 * animation takes the user name.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Views
{
    internal interface ICatView : IContentView
    {
        AbstractAction GetLetsGetStartedAnimation(
            string userName);

        AbstractAction GetEncouragementAnimation();

        AbstractAction GetHeartLostAnimation();

        (AbstractAction start, AbstractAction waitSet) GetProgressLostAnimationStartAndWaitSet();

        (AbstractAction start, AbstractAction waitSet) GetFishTankUpdatedAnimationStartAndWaitSet();

        (AbstractAction start, AbstractAction waitSet) GetFinalWheelAnimationStartAndWaitSet();

        AbstractAction GetWedgesWonAnimation();

        (AbstractAction start, AbstractAction waitSet) GetProgressUpdateAnimationStartAndWaitSet();

        AbstractAction GetWheelSpinAnimation();

        void ShowWelcomeBackTooltip();
    }
}
