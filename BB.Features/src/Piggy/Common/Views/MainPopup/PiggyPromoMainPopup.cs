/*
 * Promo main popup: base SetData sets the tier icon and maxed state, then the injected binder
 * fills promo fields, receiving PagesContainer as an extra argument, binds rewards and may create
 * a countdown, all for the promo id set by SetPromo.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using ContentViewExtensions = BB.Assets.ContentViewExtensions;
using PackageAttributes;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    using Models.Piggy;

    internal class PiggyPromoMainPopup : PiggyMainPopup, IPiggyPromoMainPopup
    {
        private readonly IPiggyPromoFieldsBinder _fieldsBinder;
        private readonly IRewardsComponent _rewardsComponent;
        /// <summary>
        /// Stays 0 until SetPromo is called, so SetPromo should come before SetData.
        /// </summary>
        private int _promoId;
        private Countdown _timer;

        public PiggyPromoMainPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPiggyPromoFieldsBinder fieldsBinder)
            : base(rootNode, contentManager)
        {
            _fieldsBinder = fieldsBinder;

            var rewardsNode = rootNode.FindById<AbstractNode>("rewards_cont");
            if (rewardsNode != null)
            {
                _rewardsComponent = new RewardsComponent(rewardsNode);
            }
        }

        public void SetPromo(int promoId)
        {
            _promoId = promoId;
        }

        public override void SetData(PiggyInfoModel data)
        {
            base.SetData(data);
            // Disposes the earlier countdown before TryBindTimer may replace it, so rebinding does
            // not leave two running.
            _timer.DisposeIfNotNull();
            _fieldsBinder.BindFields(Content, data, _promoId, PagesContainer);
            _fieldsBinder.BindRewards(_rewardsComponent, data, _promoId);
            _fieldsBinder.TryBindTimer(Content, data, _promoId, out _timer);
        }
    }
}
