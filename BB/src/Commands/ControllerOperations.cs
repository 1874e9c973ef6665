using System.Threading;

namespace BB.Commands
{
    /// <summary>
    /// Named ways a controller runs an operation; Show holds the ways it shows a popup view.
    /// </summary>
    public static class ControllerOperations
    {
        public static class Show
        {
            /// <summary>
            /// Shows modally and waits until the view hides; cancelling the source ends the show.
            /// </summary>
            public static ShowOperation BlockingHide(CancellationTokenSource tokenSource)
            {
                return new ShowOperation(tokenSource.Token);
            }
        }
    }
}
