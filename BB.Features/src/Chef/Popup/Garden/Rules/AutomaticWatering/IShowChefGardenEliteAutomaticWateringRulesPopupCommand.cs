/*
 * Public command for the elite automatic watering rules popup. Its signature matches the non-elite
 * command.
 */
namespace BB.Features.Chef.Popup.Garden.Rules.AutomaticWatering
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;

    public interface IShowChefGardenEliteAutomaticWateringRulesPopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
