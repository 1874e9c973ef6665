using System;
using BB.Assets;
using BB.Features.Community.Configs;
using ContentSystem.Scenes;

namespace BB.Features.Community.Views
{
    /// <summary>
    /// Interface for the Community Popup Item View (for the popup that opens from the lobby side panel)
    /// </summary>
    public interface ICommunityPopupItemView : IContentView, IDisposableOwner
    {
        /// <summary>
        /// Passes the item's own config, so one handler can serve every item.
        /// </summary>
        event Action<CommunityPopupItemConfig> Clicked;

        /// <summary>
        /// Binds the view to one item config. Call this before clicked events are expected to carry
        /// that config.
        /// </summary>
        void SetupView(CommunityPopupItemConfig itemConfig);
    }
}
