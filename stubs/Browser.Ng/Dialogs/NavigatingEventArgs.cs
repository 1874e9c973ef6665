// Replaces the Browser.Ng library's navigation event data (stand-in written from the game's callers).
namespace Browser.Ng.Dialogs
{
    public class NavigatingEventArgs
    {
        public NavigatingEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; }

        public bool Handled { get; set; }
    }
}
