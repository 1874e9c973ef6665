/*
 * Holds the string constant that names the meta challenge scope.
 */
namespace BB.Features.MetaChallenge.Common
{
	internal class MetaChallengeConstants
	{
		public const string MetaChallengeScope = "MetaChallenge";
	}
}
