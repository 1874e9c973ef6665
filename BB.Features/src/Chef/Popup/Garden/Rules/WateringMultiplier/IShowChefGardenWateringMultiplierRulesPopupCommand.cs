/*
 * Internal command that shows the watering multiplier rules popup, with the same shape as the
 * other rules commands.
 */
namespace BB.Features.Chef.Popup.Garden.Rules.WateringMultiplier
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;

    internal interface IShowChefGardenWateringMultiplierRulesPopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
