/*
 * Command that shows the garden rules popup. It completes without a result.
 */
namespace BB.Features.Chef.Popup.Garden.Rules
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;

    internal interface IShowChefGardenRulesPopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
