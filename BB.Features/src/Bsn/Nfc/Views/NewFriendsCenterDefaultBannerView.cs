/*
 * A banner control that shows a reward amount and re-raises taps on its promotional button as
 * OnBannerClicked. Both nodes are looked up once in the constructor, and the click handler stays
 * attached for the control's lifetime.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Bsn.Nfc.Views
{
    public class NewFriendsCenterDefaultBannerView : UiControl, INewFriendsCenterDefaultBannerView
    {
        private readonly AbstractTextRendererNode _rewardAmount;

        public event Action OnBannerClicked = () => { };

        public NewFriendsCenterDefaultBannerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rewardAmount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("banner_credit_amount");
            rootNode.FindByIdAndVerify<AbstractButtonNode>("promotional_banner_btn").Clicked += () => { OnBannerClicked(); };
        }

        public void SetAmount(long value)
        {
            // The value is written with plain ToString, without grouping separators, so 12000
            // displays as "12000".
            _rewardAmount.SetText(value.ToString());
        }
    }
}
