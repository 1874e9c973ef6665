/*
 * Creates tutorial scenes of a given content view type and shows popups that return a result. Each
 * call takes an optional path that defaults to null.
 */
using BB.Assets;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Tutorial
{
    public interface ITutorialSceneService
    {
        #region Public Methods

        T CreateScene<T>(string path = null) where T : IContentView;

        Task<OperationResult<TResult>> ShowPopupAsync<TView, TResult>(bool useFade, string path = null) where TView : IContentViewWithResult<TResult>;

        #endregion
    }
}
