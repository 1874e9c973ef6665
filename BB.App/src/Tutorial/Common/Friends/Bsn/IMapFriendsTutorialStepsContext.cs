/*
 * Map tutorial context for the friends tutorial that adds its overlay, config and analytics, opens
 * and asynchronously closes the friend center, and opens the gift center.
 */
using BB.App.Tutorial.Common.Friends.Bsn.Models;
using BB.App.Tutorial.Common.Friends.Bsn.Views;
using BB.Features.SocialNetwork.Friends.Analytics;

namespace BB.App.Tutorial.Common.Friends.Bsn
{
    interface IMapFriendsTutorialStepsContext : IMapTutorialStepsContext
    {
        IMapFriendsTutorialOverlay OverlayView { get; }

        MapFriendsTutorialConfig Config { get; }

        IBingoSocialRelationsAnalytics Analytics { get; }

        void OpenFriendCenter();

        System.Threading.Tasks.Task CloseFriendCenterAsync();

        void OpenGiftCenter();
    }
}
