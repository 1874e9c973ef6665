/*
 * Garden collect-all button that raises CollectAllClicked and can be shown or hidden.
 */
using System;

namespace BB.Features.Chef.Popup.Garden.CollectAllButton
{
    internal interface IChefGardenCollectAllButtonComponent
    {
        event Action CollectAllClicked;
        void Show();
        void Hide();
    }
}
