using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.CollectionPass.TutorialPopup
{
    public interface ICollectionPassTutorialPopupCommand
    {
        /// <summary>
        /// Shows tutorial popup to user.
        /// </summary>
        /// <returns>Task indicating result of operation.</returns>
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
