/*
 * Declares one generic cancellable factory method that builds a view of the caller's chosen
 * IContentView type from a FeaturedMetaEventModel.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Facelift.UserInterface.Featured.Models;
using Core;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents.Views
{
    public interface IMetaEventWidgetViewFactory
    {
        Task<OperationResult<TView>> CreateMetaEventWidgetViewAsync<TView>(FeaturedMetaEventModel model, CancellationToken token)
            where TView : IContentView;
    }
}
