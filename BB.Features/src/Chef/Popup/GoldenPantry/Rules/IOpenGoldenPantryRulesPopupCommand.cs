/*
 * Opens the golden pantry rules popup in a given view context; the token can cancel it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.Popup.GoldenPantry.Rules
{
    internal interface IOpenGoldenPantryRulesPopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken);
    }
}
