/*
 * Settings that name a meta challenge and its type, and say whether auto-launch is on.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.MetaChallenge.Common
{
	public class MCALConfig : GameConfigBase
	{
		public MetaChallengeType MetaChallengeType;
		public int MetaChallengeId;
		public bool IsAutoLaunchActive;
	}
}
