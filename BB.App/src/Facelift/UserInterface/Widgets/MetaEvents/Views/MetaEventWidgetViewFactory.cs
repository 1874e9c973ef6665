/*
 * Creates widget views by handing the model's AssetPath, default download settings and the
 * caller's token to the resource command. The task is returned without being awaited, so failures
 * and cancellation reach the caller through that task and its OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views
{
    public class MetaEventWidgetViewFactory : IMetaEventWidgetViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;

        public MetaEventWidgetViewFactory(ICreateResourceCommand createResourceCommand)
        {
            _createResourceCommand = createResourceCommand;
        }

        public Task<OperationResult<TView>> CreateMetaEventWidgetViewAsync<TView>(FeaturedMetaEventModel model, CancellationToken token)
            where TView : BB.Assets.IContentView
        {
            return _createResourceCommand.ExecuteAsync<TView>(model.AssetPath, DownloadSettings.Default, token);
        }
    }
}
