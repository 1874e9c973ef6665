/*
 * Promo flavour of the break popup: after the base sets the tier icons, the injected binder fills
 * promo fields and rewards for the promo id given to SetPromo. Unlike the other promo views it
 * binds no countdown timer.
 */
using BB.Assets;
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

    class PiggyPromoBreakPopup : PiggyBreakPopup, IPiggyPromoBreakPopup
    {
        private readonly IPiggyPromoFieldsBinder _fieldsBinder;
        private readonly IRewardsComponent _rewardsComponent;
        /// <summary>
        /// Stays 0 until SetPromo is called, so SetPromo should precede SetData.
        /// </summary>
        private int _promoId;

        public PiggyPromoBreakPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPiggyPromoFieldsBinder fieldsBinder)
            : base(rootNode, contentManager)
        {
            _fieldsBinder = fieldsBinder;

            var rewardsNode = rootNode.FindById<AbstractNode>("rewards_cont");
            // A missing "rewards_cont" node leaves _rewardsComponent null, and that null is passed
            // to BindRewards.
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
            // The base call sets the tier icon states before the binder fills promo fields.
            base.SetData(data);

            _fieldsBinder.BindFields(Content, data, _promoId);
            _fieldsBinder.BindRewards(_rewardsComponent, data, _promoId);
        }
    }
}
