/*
 * Popup for one GradualUnlockFeature, set through SetFeature. It raises Appeared and ButtonClicked
 * and returns a Unit result.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.GradualUnlock.Model;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Features.GradualUnlock.ComingSoon.Views
{
	public interface IComingSoonPopup : IContentViewWithResult<Unit>, IContentView, IDisposableOwner, IDisposable, ICancallable
	{
		event Action Appeared;

		event Action ButtonClicked;

		void SetFeature(GradualUnlockFeature feature);
	}
}
