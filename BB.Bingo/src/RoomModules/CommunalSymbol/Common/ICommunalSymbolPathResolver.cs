/*
 * Extends the bingo button path resolver with optional bundle ids and string paths. The paths
 * cover the config, the card view, the round feature bar, the round symbol, the round card symbol,
 * the card symbol item, the wave effect and the mod show animation views.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common
{
	internal interface ICommunalSymbolPathResolver : IBingoButtonPathResolver
	{
		IReadOnlyCollection<string> GetOptionalBundleIds();
		string ResolveConfigPath();
		string ResolveCardViewPath();
		string ResolveRoundFeatureBarViewPath();
		string ResolveRoundSymbolViewPath();
		string ResolveRoundCardSymbolViewPath();
		string ResolveCardSymbolItemViewPath();
		string ResolveCardWaveEffectViewPath();
		string ResolveModShowAnimationViewPath();
	}
}
