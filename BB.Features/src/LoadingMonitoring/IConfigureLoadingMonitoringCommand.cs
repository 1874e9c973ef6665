/*
 * Command contract with one parameterless, synchronous Execute call that returns nothing.
 */
namespace BB.Features.LoadingMonitoring
{
    public interface IConfigureLoadingMonitoringCommand
    {
        void Execute();
    }
}
