/*
 * Steps context for the new friends center gift tutorial on the map, exposing analytics, the gift
 * center button and a way to open the gift center.
 */
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Tutorial.Common.Friends.Nfc
{
    public interface INewFriendsCenterMapGiftTutorialStepsContext : ITutorialStepsContext, ITutorialSceneService
    {
        IBingoSocialRelationsAnalytics Analytics { get; }

        AbstractButtonNode GiftCenterButton { get; }

        void OpenGiftCenter();
    }
}
