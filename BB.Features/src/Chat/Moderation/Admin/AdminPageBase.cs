/*
 * Builds the URL of a chat admin page. It asks the chat API for a new session token, resolves the
 * admin path, and appends the token followed by arguments supplied by the subclass. Each
 * GetUrlAsync call requests a new token.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Chat.Communication;
using BB.Networking;
using Core.Http;

namespace BB.Features.Chat.Moderation.Admin
{
    internal abstract class AdminPageBase : IAdminPage
    {
        private const string ChatAdminUrlPath = "chat/admin/view/";
        private readonly UriResolver _uriResolver;
        private readonly IChatApi _chatApi;

        protected AdminPageBase(
            UriResolver uriResolver,
            IChatApi chatApi
        )
        {
            _uriResolver = uriResolver;
            _chatApi = chatApi;
        }

        /// <summary>
        /// Called on every GetUrlAsync after the token is fetched; its pairs are appended in
        /// enumeration order.
        /// </summary>
        protected abstract Dictionary<string, string> GetArguments();

        public async Task<string> GetUrlAsync()
        {
            var response = await _chatApi.GenerateTokenAsync();

            var builder = new UriQueryBuilder(_uriResolver.Resolve(ChatAdminUrlPath), false)
                .AppendArgument("sessionToken", response.sessionToken);

            foreach (var argument in GetArguments())
            {
                builder.AppendArgument(argument.Key, argument.Value);
            }

            return builder.Build();
        }
    }
}
