// Replaces the Browser.Ng library's closing event data (stand-in written from the game's callers).
namespace Browser.Ng.Dialogs
{
    public class ClosingEventArgs
    {
        public bool Handled { get; set; }
    }
}
