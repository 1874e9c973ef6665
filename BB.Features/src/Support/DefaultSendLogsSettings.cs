/*
 * Supplies a fixed 3000 ms send-logs timeout that subclasses may overwrite.
 */
namespace BB.Features.Support
{
    public class DefaultSendLogsSettings : ISendLogsSettings
    {
        public int SendLogTimeoutMs => TimeoutMs;
        
        protected int TimeoutMs = 3000;
    }
}
