/*
 * Looks up navigators and converters registered in the container under a game-link key. Both
 * lookups catch any exception, report it to the error handler with their own error code, and
 * return an OperationResult built without a value instead of throwing, so callers must check the
 * result.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using Core;
using Ioc;

namespace BB.Features.FeaturedSystem.GameLinks
{
    public class GameLinkDependenciesResolver : IGameLinkDependenciesResolver
    {
        private readonly IContainer _container;
        private readonly IErrorHandler _errorHandler;

        public GameLinkDependenciesResolver(IContainer container, IErrorHandler errorHandler)
        {
            _container = container;
            _errorHandler = errorHandler;
        }


        public OperationResult<IGameLinkNavigator> ResolveNavigatorByGameLink(string gameLink)
        {
            const int errorCode = Errors.GameLinksCannotResolveNavigatorError;
            try
            {
                // The game-link string itself is the lookup key, so each link needs its own keyed
                // registration.
                return new OperationResult<IGameLinkNavigator>(_container.ResolveKeyed<IGameLinkNavigator>(gameLink));
            }
            catch (System.Exception e)
            {
                var error = new ReportableError(errorCode, $"Cannot resolve GameLinkNavigator for {gameLink}.", e);
                _errorHandler.Handle(error);
            }

            // Reached only after a caught exception, because the success path returns inside the
            // try.
            return new OperationResult<IGameLinkNavigator>();
        }
        
        public OperationResult<IGameLinkConverter> ResolveConverterByGameLink(string gameLink)
        {
            const int errorCode = Errors.GameLinksCannotResolveDtoConverterError;
            try
            {
                return new OperationResult<IGameLinkConverter>(_container.ResolveKeyed<IGameLinkConverter>(gameLink));
            }
            catch (System.Exception e)
            {
                var error = new ReportableError(errorCode, $"Cannot resolve GameLinkDtoConverter for {gameLink}.", e);
                _errorHandler.Handle(error);
            }

            return new OperationResult<IGameLinkConverter>();
        }
    }
}
