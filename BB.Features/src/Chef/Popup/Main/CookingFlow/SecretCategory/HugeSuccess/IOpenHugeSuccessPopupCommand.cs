/*
 * Command contract that opens the huge success popup in a view context and accepts a cancellation
 * token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.HugeSuccess
{
    internal interface IOpenHugeSuccessPopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
