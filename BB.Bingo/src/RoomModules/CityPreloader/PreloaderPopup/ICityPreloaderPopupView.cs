/*
 * Describes a disposable content view that raises a parameterless event when its play control is
 * clicked.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CityPreloader.PreloaderPopup
{
	internal interface ICityPreloaderPopupView : IContentView, IDisposableOwner, IDisposable
	{
		event Action PlayClicked;
	}
}
