// Replaces the Browser.Ng library's dialog texts (stand-in written from the game's callers).
namespace Browser.Ng.Dialogs
{
    /// <summary>
    /// Texts the dialog shows; RetryMessage labels the retry offered after a failed page load.
    /// </summary>
    public class DialogMessages
    {
        public string RetryMessage { get; set; }
    }
}
