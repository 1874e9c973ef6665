/*
 * Declares a cancellable popup that completes with a Unit result, takes a level and a feature, and
 * raises events when it appears and when its button is clicked.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.GradualUnlock.Model;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Features.GradualUnlock.ReachLevelToUnlock.Views
{
	/// <summary>
	/// Call SetLevel and SetFeature before the popup appears.
	/// </summary>
	public interface IReachLevelToUnlockPopup : IContentViewWithResult<Unit>, IContentView, IDisposableOwner, IDisposable, ICancallable
	{
		event Action Appeared;

		event Action ButtonClicked;

		void SetLevel(int level);

		void SetFeature(GradualUnlockFeature feature);
	}
}
