/*
 * Internal popup with a Unit result that reports a share flag through ShareChecked and can show or
 * hide its share control.
 */
using System;

using Monosyne;

using BB.Assets;

namespace BB.Features.Utils.Showing.Views
{
    internal interface IShareablePopupView : IContentViewWithResult<Unit>
    {
        event Action<bool> ShareChecked;

        void SetShareVisibility(bool isVisible);
    }
}
