/*
 * View with a copy-button click event and a label component that shows an id.
 */
using BB.Assets;
using System;

namespace BB.Features.User.CopyBingoId.Views
{
    public interface ICopyBingoIdView : IContentView
    {
        #region Public Events

        event Action CopyButtonClicked;

        #endregion

        #region Public Properties

        ILabelComponent IdLabelComponent { get; }

        #endregion
    }
}
