/*
 * Loads the style configs of one narrative in a theme asynchronously, as an array wrapped in an
 * operation result.
 */
namespace BB.Features.HiddenObjects.Narrative.Common.StyleConfig
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.StyleUi.Common.Models;
    using Core;

    internal interface IHiddenObjectsStyleConfigLoader
    {
        Task<IOperationResult<StyleConfigsModel[]>> GetStyleConfigsAsync(int themeId, int narrativeId, CancellationToken token);
    }
}
