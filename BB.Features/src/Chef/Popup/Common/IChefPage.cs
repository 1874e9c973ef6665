/*
 * A chef page view with two BlockEvents overloads: one set by a bool flag and one returning an
 * IDisposable.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Common
{
	internal interface IChefPage : IContentView, IDisposableOwner
	{
		void BlockEvents(bool value);
		IDisposable BlockEvents();
	}
}
