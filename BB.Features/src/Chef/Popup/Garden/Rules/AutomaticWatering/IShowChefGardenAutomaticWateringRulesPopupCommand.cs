/*
 * Public command that shows the automatic watering rules popup. It completes as a plain Task with
 * no result.
 */
namespace BB.Features.Chef.Popup.Garden.Rules.AutomaticWatering
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;

    public interface IShowChefGardenAutomaticWateringRulesPopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
