/*
 * Opens the VIP chat in a view context, cancellable, with an optional string-to-string opening
 * context that defaults to null.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using BB.Controllers;

namespace BB.Features.VipChat.Commands
{
    public interface IOpenVipChatCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken, IReadOnlyDictionary<string, string> openingContext = null);
    }
}
