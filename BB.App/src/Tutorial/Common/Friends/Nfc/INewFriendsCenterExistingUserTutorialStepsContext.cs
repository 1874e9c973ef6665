/*
 * Steps context for the new friends center tutorial for existing users, with an overlay, a fade
 * created with a given node excluded, and showing or hiding the friend center context.
 */
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.App.Tutorial.Common.Friends.Nfc.Views;
using Monosyne.Scene.V3;

namespace BB.App.Tutorial.Common.Friends.Nfc
{
    public interface INewFriendsCenterExistingUserTutorialStepsContext : ITutorialStepsContext, ITutorialSceneService
    {
        INewFriendsCenterMapTutorialOverlayView Overlay { get; }

        void CreateFadeWithExclusions(AbstractNode node);

        void ShowFriendCenterContext();

        void HideFriendCenterContext();
    }
}
