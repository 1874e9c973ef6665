using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.Features.Community.Configs;
using ContentSystem.Scenes;

namespace BB.Features.Community.Views
{
    /// <summary>
    /// Interface for the Community Popup View (for the popup that opens from the lobby side panel)
    /// </summary>
    public interface ICommunityPopupView : IContentViewWithResult<Monosyne.Unit>, ICancallable
    {
        /// <summary>
        /// Raised with the config of the link that was pressed in any item.
        /// </summary>
        event Action<CommunityPopupItemConfig> LinkButtonClicked;

        /// <summary>
        /// Hands the popup its already created item views as a read-only list, so the popup shows
        /// them without building them itself.
        /// </summary>
        void SetItemViews(IReadOnlyList<ICommunityPopupItemView> itemViews);
    }
}
