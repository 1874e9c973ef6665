using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne.MVC;

namespace BB.Features.Chat.Moderation.Views
{
    using System;
    using Core;
    using BB.Controllers;

    /// <summary>
    /// Popup listing blocked or muted users; it can be cancelled.
    /// </summary>
    public interface IBlockListPopup : IContentViewWithResult<Monosyne.Unit>, ICancallable
    {
        /// <summary>
        /// Loading is shown until the returned handle is disposed.
        /// </summary>
        IDisposable Loading();
        /// <summary>
        /// Fluent; the mode decides whether blocked or muted users are listed.
        /// </summary>
        IBlockListPopup WithMode(BlockListPopupMode mode);
        void ShowResume();
        IDataViewBinding Bindings { get; set; }
        IDataModel DataModel { get; set; }
    }
    
    public enum BlockListPopupMode
    {
        Block,
        Mute
    }
}
