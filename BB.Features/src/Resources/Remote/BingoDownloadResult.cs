/*
 * A DownloadResult subtype that declares no members of its own.
 */
using RemoteResources;

namespace BB.Features.Resources.Remote
{
    public class BingoDownloadResult : DownloadResult
    {
    }
}
