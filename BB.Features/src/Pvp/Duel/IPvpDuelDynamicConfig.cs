/*
 * Exposes whether the fake round is enabled for duels.
 */
namespace BB.Features.Pvp.Duel
{
	internal interface IPvpDuelDynamicConfig
	{
		bool IsFakeRoundEnabled { get; }
	}
}
