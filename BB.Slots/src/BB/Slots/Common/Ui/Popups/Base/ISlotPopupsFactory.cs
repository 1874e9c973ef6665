/*
 * Generic popup launcher. TPopup must be a class implementing IContentViewWithResult<TResult>, and
 * initAction receives the popup instance. isRequired defaults to true and behavior to null. The
 * outcome arrives as an OperationResult<TResult>.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using Core;
using BB.UI.ShowingBehavior;

namespace BB.Slots.Common.Ui.Popups.Base
{
    public interface ISlotPopupsFactory
    {
        Task<OperationResult<TResult>> ShowSlotPopupAsync<TPopup, TResult>(
            Action<TPopup> initAction = null,
            bool isRequired = true, IShowingBehavior behavior = null) where TPopup : class, IContentViewWithResult<TResult>;
    }
}
