/*
 * Content view bound to FriendData that also acts as a scroll item and raises Clicked.
 */
using System;
using BB.Assets;
using BB.App.Panels.Side.Friends.Models;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.App.Panels.Side.Friends.Views
{
    public interface IFriendTemplateView : IContentView, IDataView<FriendData>, IScrollItem
    {
        event Action Clicked;
    }
}
