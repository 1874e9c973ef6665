/*
 * Public command that shows the garden secret popup and returns a plain Task.
 */
namespace BB.Features.Chef.Popup.Garden.Rules.SecretPopup
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;

    public interface IShowGardenSecretPopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
