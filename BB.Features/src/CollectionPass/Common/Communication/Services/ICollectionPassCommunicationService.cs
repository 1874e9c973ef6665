using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.CollectionPass.Common.Models;
using Core;

namespace BB.Features.CollectionPass.Common.Communication.Services
{
    public interface ICollectionPassCommunicationService
    {
        /// <summary>
        /// Sends'GetCollectionPass' request to server and retrieves a response.
        /// </summary>
        /// <returns>Task with specified Collection Pass model.</returns>
        Task<OperationResult<ApplyCollectionPassResultModel>> RequestApplyCollectionPassAsync(
            int collectionItemId, 
            IViewContext viewContext, 
            CancellationToken token);

        /// <summary>
        /// Sends 'UpdateCollectionPasses' request to server, used to inform server that tutorial was shown.
        /// </summary>
        /// <returns>Asynchronous <see cref="Task"/> object.</returns>
        Task SendTutorialShownStatusAsync(
            CancellationToken token);
    }
}
