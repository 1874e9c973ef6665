/*
 * Client description held as strings: language, type, version, container, market, platform and
 * time zone. ILoginServiceApi's login and refresh calls take this same set.
 */
namespace BB.Features.UserService
{

    public interface IClientInfo
    {
        #region Public Properties

        string ClientLanguage { get; }

        string ClientType { get; }

        string ClientVersion { get; }

        string ContainerType { get; }

        string MarketType { get; }

        string PlatformType { get; }

        string TimeZone { get; }

        #endregion
    }
}
