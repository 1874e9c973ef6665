/*
 * Creates the slots arena view asynchronously, wrapped in OperationResult, and postcard template
 * views synchronously.
 */
namespace BB.Features.Facelift.SlotsArena.Common
{
    using Core;
    using BB.Features.Facelift.SlotsArena.Views;
    using System.Threading;
    using System.Threading.Tasks;

    public interface ISlotsArenaViewFactory
    {
        Task<OperationResult<ISlotsArenaView>> CreateSlotsArenaViewAsync(CancellationToken token);

        ISlotsArenaPostcardTemplateView CreatePostcardTemplateView();
    }
}
