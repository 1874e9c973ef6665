/*
 * Describes a disposable wave effect view whose show is awaited for one card id.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card.Views
{
	internal interface ICommunalSymbolCardWaveEffectView : IContentView, IDisposableOwner, IDisposable
	{
		Task ShowAsync(int cardId);
	}
}
