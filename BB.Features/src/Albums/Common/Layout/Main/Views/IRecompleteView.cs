/*
 * Recomplete control that can be shown with an AppearanceEffect or hidden, and raises Clicked.
 */
using System;
using BB.Features.Views;

namespace BB.Features.Albums.Common.Layout.Main.Views
{
    public interface IRecompleteView
    {
        event Action Clicked;

        void Show(AppearanceEffect effect);

        void Hide();
    }
}
