/*
 * Extends IDockIconWrapper with an event raised when the icon is unlocked.
 */
using System;

namespace BB.Features.FeaturedDocks.Views
{
	public interface ILockableDockIconWrapper : IDockIconWrapper
	{
		event Action IconUnlocked;
	}
}
