/*
 * Declares a disposable icon wrapper that raises clicks and can appear or disappear.
 */
using System;

namespace BB.Features.FeaturedDocks.Views
{
	public interface IDockIconWrapper : IDisposable
	{
		event Action IconClicked;

		void Appear();

		void Disappear();
	}
}
