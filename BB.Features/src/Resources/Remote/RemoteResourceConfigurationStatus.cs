/*
 * Settable flag recording whether remote resource configuration has been initialized.
 */
namespace BB.Features.Resources.Remote
{
    public class RemoteResourceConfigurationStatus : IRemoteResourceConfigurationStatus
    {
        public bool Initialized { get; set; }
    }
}
