/*
 * Popup contract that returns a Monosyne.Unit result, implements ICancallable, and is set up for
 * either social or non-social features.
 */
using BB.Controllers;
using BB.Assets;

namespace BB.Features.GiftCenter.Tutorial.Views
{
	public interface IGiftCenterTutorialPopup : IContentViewWithResult<Monosyne.Unit>, ICancallable
	{
		void WithSocialFeatures();

		void WithNonSocialFeatures();
	}
}
