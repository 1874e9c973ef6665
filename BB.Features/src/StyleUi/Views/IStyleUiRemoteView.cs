/*
 * IStyleUiView that adds an awaitable bool result for style application.
 */
using BB.Assets;
using System.Threading.Tasks;

namespace BB.Features.StyleUi.Views
{
    public interface IStyleUiRemoteView : IStyleUiView
    {
        Task<bool> AwaitStyleAppliedAsync();
    }
}
