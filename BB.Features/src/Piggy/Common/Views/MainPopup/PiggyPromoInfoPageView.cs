/*
 * Info page with promo content: besides the base credits text, SetData refreshes promo fields,
 * rewards and a countdown through the injected binder, using the id stored by SetPromo.
 */
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using BB.Features.Models.Piggy;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt.Utils;
using BB.Utils;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    class PiggyPromoInfoPageView : PiggyInfoPageView, IPiggyPromoInfoPageView
    {
        private readonly IPiggyPromoFieldsBinder _fieldsBinder;
        private readonly IRewardsComponent _rewardsComponent;
        private int _promoId;
        /// <summary>
        /// Countdown from the last TryBindTimer; disposed at the start of each SetData so only the
        /// newest one remains.
        /// </summary>
        private Countdown _timer;

        public PiggyPromoInfoPageView(ControlNode rootNode, IPiggyPromoFieldsBinder fieldsBinder)
            : base(rootNode)
        {
            _fieldsBinder = fieldsBinder;

            // The rewards node is looked up on this page's control; if it is missing the component
            // stays null.
            var rewardsNode = rootNode.FindById<AbstractNode>("rewards_cont");
            if (rewardsNode != null)
            {
                _rewardsComponent = new RewardsComponent(rewardsNode);
            }
        }

        public override void SetData(PiggyInfoModel data)
        {
            base.SetData(data);
            _timer.DisposeIfNotNull();
            _fieldsBinder.BindFields(Content, data, _promoId);
            _fieldsBinder.BindRewards(_rewardsComponent, data, _promoId);
            _fieldsBinder.TryBindTimer(Content, data, _promoId, out _timer);
        }

        public void SetPromo(int promoId)
        {
            _promoId = promoId;
        }
    }
}
