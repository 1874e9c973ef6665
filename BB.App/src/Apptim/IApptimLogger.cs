/*
 * Receiver for Apptim monitoring text lines, such as an operation name followed by START or STOP.
 */
namespace BB.App.Apptim
{
    public interface IApptimLogger
    {
        void Log(string message);
    }
}
