/*
 * Gift center banner control bound to the banner scene object. It exposes the banner button's
 * clicks, shows a one-reward tier icon and displays an hour count as formatted text. The
 * constructor body uses _trs_icon_ph, which is assigned only in InitializeComponents, so that
 * override must already have run when the icon is added.
 */
using BB.Assets;
using System;
using Monosyne.Fsm;
using Monosyne.Content;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3;
using PackageAttributes;
using System.Threading.Tasks;
using BB.Features.OneReward;
using BB.MonosyneExt;
using BB.Features.OneReward.Views;
using BB.Utils;

namespace BB.Features.GiftCenter.Views.Banner
{
    [SceneResource("external/features/gift_center/gift_center", "banner.object")]
    public class GiftCenterBanner :
        UiControl,
        IGiftCenterBanner
    {
        /// <summary>
        /// Subscriptions are forwarded directly to the banner button, so handlers are attached to
        /// the node rather than stored here.
        /// </summary>
        public event Action Clicked
        {
            add { _banner.Clicked += value; }
            remove { _banner.Clicked -= value; }
        }

        ButtonNode _banner;
        ContainerNode _trs_icon_ph;
        BitmapTextNode _time_txt;

        public GiftCenterBanner(ContainerNode rootNode,
                                IHierarchicContentManager contentManager,
                                IOneRewardTierViewFactory oneRewardTierViewFactory)
            : base(rootNode, contentManager)
        {
            IOneRewardTierView icon = oneRewardTierViewFactory.CreateIconView();
            _trs_icon_ph.AddWithScaling(icon);
        }

        protected override void InitializeComponents()
        {
            _banner = _rootNode.FindById<ButtonNode>("banner");
            _trs_icon_ph = _banner.FindById<ContainerNode>("trs_icon_ph");
            _time_txt = _banner.FindById<BitmapTextNode>("time_txt");

            base.InitializeComponents();
        }

        public int TrsCreditsHours
        {
            set
            {
                // The property has only a setter; each assignment is formatted with the default
                // TimeFormatter settings.
                _time_txt.SetText(TimeFormatter.ToHoursString(value, TimeFormatter.Settings.Default));
            }
        }
        
        void Banner_Up()
        {
            _banner.StateMachine.SendEvent("up");
        }

        Task Banner_Up_Async()
        {
            return SendEventAsync(_banner, "up");
        }
    }
}
