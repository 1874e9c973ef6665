/*
 * Update popup raising UpdateClicked, switched by chained calls to a no-longer-supported or an
 * update-to-play variant.
 */
using System;

using Monosyne;

using BB.Assets;

namespace BB.Features.Views.Generic
{
    public interface IUpdatePopup : IContentViewWithResult<Unit>
    {
        event Action UpdateClicked;

        IUpdatePopup AsNoLongerSupport();

        IUpdatePopup AsUpdateToPlay();
    }
}
