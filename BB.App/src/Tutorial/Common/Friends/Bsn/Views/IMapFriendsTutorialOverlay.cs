/*
 * Friends tutorial overlay set up from its config that highlights or hides the friend center
 * button, with or without animation, shows an indication count and reports button clicks.
 */
using System;
using BB.App.Tutorial.Common.Friends.Bsn.Models;
using BB.Assets;

namespace BB.App.Tutorial.Common.Friends.Bsn.Views
{
    interface IMapFriendsTutorialOverlay : IContentView
    {
        event Action OpenFriendCenterButtonClicked;

        void Setup(MapFriendsTutorialConfig config);

        void HighlightFriendCenterButton();

        void HideFriendCenterButtonAnimated();

        void HideFriendCenterButton();

        void SetFriendCenterIndication(int amount);
    }
}
