/*
 * Trophy display that can be shown or hidden and raises InfoClicked.
 */
using System;

namespace BB.Features.Albums.Common.Layout.Main.Views
{
    public interface ITrophyView
    {
        event Action InfoClicked;

        void Show();

        void Hide();
    }
}
