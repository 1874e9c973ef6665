/*
 * Triggers store features from a controller with triggering parameters and a view context; the
 * task carries no result.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;
using System.Threading.Tasks;

namespace BB.Features.Store.Commands
{
    internal interface ITriggerStoreFeatureCommand
    {
        Task ExecuteAsync(ControllerBase controller,TriggeringParams storeTriggeringParams, IViewContext viewContext);
    }
}
