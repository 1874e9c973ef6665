/*
 * Tooltip dialog for a Mitzy entry, showing a name and collected credits, with a close event.
 */
using System;
using BB.Assets;
using BB.UI.Controls;

namespace BB.App.Panels.Side.Friends.FriendsCenter.Views
{
    public interface IMitzyDialogView : ITooltip
    {
        event Action Close;

        void SetName(string name);

        void SetCreditsCollected(long amount);
    }
}
