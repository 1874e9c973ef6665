using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using Core;

namespace BB.Features.Resources
{
    public static class CreateResourceCommandExtensions
    {
        /// <summary>
        /// The create command bound to the caller's token, for the form that names the path alone
        /// (the room piggy's views factory).
        /// </summary>
        public static ExternallyCancelledCreateResourceCommand WithExternalCancellationToken(this ICreateResourceCommand command, CancellationToken token)
        {
            return new ExternallyCancelledCreateResourceCommand(command, token);
        }

        /// <summary>
        /// Marks a created view as owned by its caller (the room piggy's views factory): the command
        /// keeps no reference to what it creates, so the caller disposes the view.
        /// </summary>
        public static TResource ExternallyOwned<TResource>(this TResource view) where TResource : IContentView
        {
            return view;
        }
    }

    public sealed class ExternallyCancelledCreateResourceCommand
    {
        private readonly ICreateResourceCommand _command;
        private readonly CancellationToken _token;

        public ExternallyCancelledCreateResourceCommand(ICreateResourceCommand command, CancellationToken token)
        {
            _command = command;
            _token = token;
        }

        public Task<OperationResult<TResource>> ExecuteAsync<TResource>(string path)
            where TResource : IContentView
        {
            return _command.ExecuteAsync<TResource>(path, _token);
        }
    }
}
