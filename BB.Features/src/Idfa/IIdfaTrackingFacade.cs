/*
 * Reads the current tracking status and shows the request dialog, whose answer comes back as an
 * OperationResult of IdfaTrackingStatus.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Features.Idfa
{
    public interface IIdfaTrackingFacade
    {
        IdfaTrackingStatus GetCurrentStatus();
        
        Task<OperationResult<IdfaTrackingStatus>> ShowRequestTrackingDialogAsync(CancellationToken token);
    }

    /// <summary>
    /// None is the zero value, so an unset status reads as None, and Unspecified compares equal to
    /// it.
    /// </summary>
    public enum IdfaTrackingStatus
    {
        None,
        Irrelevant,
        Authorized,
        Denied,
        Restricted,
        NotDetermined,
        // RootController's name of None: no status asked yet.
        Unspecified = None
    }
}
