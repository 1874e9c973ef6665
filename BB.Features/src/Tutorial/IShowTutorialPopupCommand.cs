/*
 * Creates and shows a tutorial popup whose view yields a TResult, and returns that result inside
 * an operation result. Fade use, the view context, cancellation and an optional path steer the
 * call.
 */
using BB.Assets;
using BB.Controllers;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Tutorial
{
    public interface IShowTutorialPopupCommand
    {
        #region Public Methods

        Task<OperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(bool useFade, IViewContext viewContext, CancellationToken cancellationToken, string path = null) where TView : IContentViewWithResult<TResult>;

        #endregion
    }
}
