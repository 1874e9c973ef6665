/*
 * Converts a destination and a game-link string into a GameLinkAction. Links that
 * GameLinkAction.TryParseLink accepts become legacy actions. Every other link is handed to a
 * converter resolved for that link. When no converter resolves or conversion reports bad data, the
 * caller gets an empty action for the link instead of an exception, and bad data is reported
 * through the error handler.
 */
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.GameLinks.Exceptions;
using Core;

namespace BB.Features.FeaturedSystem.GameLinks
{
	public class GameLinkActionConverter : IGameLinkActionConverter
	{
		private readonly IErrorHandler _errorHandler;
		private readonly IGameLinkDependenciesResolver _gameLinkDependenciesResolver;

		public GameLinkActionConverter(IErrorHandler errorHandler, IGameLinkDependenciesResolver gameLinkDependenciesResolver)
		{
			_errorHandler = errorHandler;
			_gameLinkDependenciesResolver = gameLinkDependenciesResolver;
		}
		
		public GameLinkAction Convert(string destination, string gameLink)
		{
			LinkType linkType;
			// A successful parse is what marks the link as legacy; parse failure routes to the
			// dynamic converter path.
			bool isLegacy = GameLinkAction.TryParseLink(gameLink, out linkType);

			if (!isLegacy)
			{
				OperationResult<GameLinkAction> result = ConvertDynamicGameLink(destination, gameLink);
				// An incomplete result covers both a cancelled converter lookup and a reported
				// conversion error; both degrade to an empty action carrying the link.
				if (!result.IsCompleted)
				{
					return GameLinkAction.CreateEmptyAction(gameLink);
				}
				
				return result.Result;
			}
			
			return GameLinkAction.CreateLegacy(destination, gameLink);
		}

		private OperationResult<GameLinkAction> ConvertDynamicGameLink(string destination, string gameLink)
		{
			OperationResult<IGameLinkConverter> converterResult = _gameLinkDependenciesResolver.ResolveConverterByGameLink(gameLink);
			// A cancelled lookup means no converter fits this link, so an empty, incomplete result
			// is returned without reporting.
			if (converterResult.IsCancelled)
			{
				return new OperationResult<GameLinkAction>();
			}

			try
			{
				return new OperationResult<GameLinkAction>(converterResult.Result.Convert(destination, gameLink));
			}
			catch (InvalidGameLinkDataReceivedException exception)
			{
				// Only InvalidGameLinkDataReceivedException is caught and reported; any other
				// exception from the converter propagates to the caller of Convert.
				_errorHandler.Handle(new ReportableError(Errors.GameLinksInvalidDataReceivedError, "Cannot convert GameLinkDto for " + gameLink, exception));
			}

			return new OperationResult<GameLinkAction>();
		}
	}
}
