/*
 * Instrumentation entry points for app lifecycle moments: initialization, configuration from
 * dynamic config, authentication, login with its three session objects, logout and map opening.
 */
using BB.Features.Communication.Authentication.Dto;
using DynamicConfig;
using EventStream;
using BB.Features.Communication;
using Ioc;

namespace BB.App.EventStreaming
{
    public interface IInstrumentationFacade
    {
        void MapOpen();
        void LoggedOut();
        void AppInitialized();
        void AppConfigured(IDynamicConfig config);
        void AuthenticationCompleted(AccountDto account);
        void LoggedIn(GameSession gameSession,
                      AuthenticatedSession authenticatedSession,
                      ServerSession serverSession);
    }
}
