/*
 * Declares a community popup item view, also a layout element holder, configured by SetupView and
 * clicked with a CommunityPopupItemConfig payload.
 */
using System;
using BB.Assets;
using BB.Features.Community.Configs;
using ContentSystem.Scenes;
using Monosyne.Layouts;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    internal interface IFaceliftCommunityPopupItemView : IContentView, IDisposableOwner, ILayoutElementHolder
    {
        event Action<CommunityPopupItemConfig> Clicked;

        void SetupView(CommunityPopupItemConfig itemConfig);
    }
}
