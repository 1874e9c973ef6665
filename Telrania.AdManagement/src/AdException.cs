/*
 * Exception carrying an AdError, whose message joins the error name, the sentence from
 * ToHumanReadableString and an optional extra message.
 */
namespace Telrania.AdManagement
{
    public class AdException : PamException
    {
        public AdError Error { get; }

        public AdException(AdError error)
            : base($"{error} error occured. {AdErrorExtensions.ToHumanReadableString(error)}")
        {
            Error = error;
        }

        /// <summary>
        /// For Timeout and "Failed to load" the message ends with "Failed to load ad by timeout.
        /// Failed to load.". An unnamed error value throws from the base call instead.
        /// </summary>
        public AdException(string message, AdError error)
            : base($"{error} error occured. {AdErrorExtensions.ToHumanReadableString(error)} {message}.")
        {
            Error = error;
        }
    }
}
