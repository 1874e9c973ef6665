/*
 * Clickable widget view that moves in asynchronously and moves out synchronously.
 */
using BB.Assets;
using System;
using System.Threading.Tasks;

namespace BB.Features.TopPanel.Widgets.Common.Views
{
    public interface IWidgetView : IContentView
    {
        event Action Clicked;

        Task MoveInAsync();

        void MoveOut();
    }
}
