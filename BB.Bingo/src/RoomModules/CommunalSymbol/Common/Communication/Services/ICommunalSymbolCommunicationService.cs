/*
 * Describes a disposable service that raises events carrying round symbol and shifting effect
 * models, and that sends a winning pattern request for one card id.
 */
using System;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common.Communication.Services
{
	internal interface ICommunalSymbolCommunicationService : IDisposable
	{
		event Action<CommunalSymbolRoundSymbolModel> ShowRoundSymbolRequested;
		event Action<CommunalSymbolShiftingEffectModel> ShowShiftingEffectRequested;

		void SendWinningPatternRequest(int cardId);
	}
}
