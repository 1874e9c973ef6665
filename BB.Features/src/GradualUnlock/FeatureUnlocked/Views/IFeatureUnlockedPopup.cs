/*
 * Popup whose result is a FeatureUnlockedPopupResult. It is set up with SetFeature, raises
 * Appeared, and is ICancallable and disposable.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.GradualUnlock.Model;
using ContentSystem.Scenes;
using System;

namespace BB.Features.GradualUnlock.FeatureUnlocked.Views
{
	internal interface IFeatureUnlockedPopup : IContentViewWithResult<FeatureUnlockedPopupResult>, IContentView, IDisposableOwner, IDisposable, ICancallable
	{
		event Action Appeared;

		void SetFeature(GradualUnlockFeature feature);
	}
}
