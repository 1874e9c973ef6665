/*
 * Maps a bonus type and image name to an asset path, and only PlayerTournament is handled; for
 * example, image "cup" gives "dynamic/features/tournament/gc/cup/scene.object". Any other type
 * with a non-empty image reports a silent error and returns an empty string, which callers treat
 * as no image.
 */
using BB.Features.Bonuses.Dto;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.GiftCenter.Bonuses.Views
{
	public class BonusImagePathResolver : IBonusImagePathResolver
	{
		private readonly ISilentErrorHandler _errorHandler;

		public BonusImagePathResolver(ISilentErrorHandler errorHandler)
		{
			_errorHandler = errorHandler;
		}

		public string ResolveBonusImagePath(BonusType bonusType, string image)
		{
			if (string.IsNullOrEmpty(image))
				return string.Empty;

			if (bonusType == BonusType.PlayerTournament)
			{
				return $"dynamic/features/tournament/gc/{image}/scene.object";
			}

			_errorHandler.Handle(new ReportableError(Errors.BonusesCannotResolveImagesForBonusType, $"Impossible to resolve path for {bonusType} with image {image}", null));

			return string.Empty;
		}
	}
}
