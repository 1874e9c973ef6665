using System.Threading;

namespace BB.Commands
{
    /// <summary>
    /// How IShowPopupCommand.ShowAsync shows a controller's view: the token that ends the show.
    /// </summary>
    public class ShowOperation
    {
        public readonly CancellationToken CancellationToken;

        public ShowOperation(CancellationToken cancellationToken)
        {
            CancellationToken = cancellationToken;
        }
    }
}
