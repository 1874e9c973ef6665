/*
 * Read-only flags for each supported login provider, plus one flag covering any of them.
 */
namespace BB.Features.Login.Common
{
    public interface ILoginInfoProvider
    {
        bool FacebookLoginSupported { get; }
        bool OneConnectLoginSupported { get; }
        bool AppleLoginSupported { get; }
        bool AnyLoginSupported { get; }
    }
}
