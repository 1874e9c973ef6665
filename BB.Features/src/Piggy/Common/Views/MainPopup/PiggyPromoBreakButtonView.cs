/*
 * Promo variant of the purchase button: clicks on the inner "purchase" button are relayed as
 * ButtonClicked, and SetData hands binding of text fields, rewards and the countdown to the
 * injected fields binder along with the promo id stored by SetPromo. SetPromo must therefore come
 * before SetData, or the id is still 0.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    using BB.Features.Views.Components;
    using Models.Piggy;

    class PiggyPromoBreakButtonView : UiControl, IPiggyPromoBreakButtonView
    {
        private readonly IPiggyPromoFieldsBinder _fieldsBinder;
        private readonly IRewardsComponent _rewardsComponent;
        private int _promoId;
        private Countdown _timer;

        public event Action ButtonClicked = () => { };

        public PiggyPromoBreakButtonView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPiggyPromoFieldsBinder fieldsBinder)
            : base(rootNode, contentManager)
        {
            _fieldsBinder = fieldsBinder;

            ((AbstractButtonNode)rootNode.FindById<ButtonNode>("purchase")).Clicked += () => { ButtonClicked(); };

            var rewardsNode = rootNode.FindById<AbstractNode>("rewards_cont");
            // The rewards container is optional; without it _rewardsComponent stays null and that
            // null is what BindRewards receives.
            if (rewardsNode != null)
            {
                _rewardsComponent = new RewardsComponent(rewardsNode);
            }
        }

        public void SetData(PiggyInfoModel data)
        {
            // The previous countdown is disposed first so a rebind does not leave it running;
            // TryBindTimer may then assign a new one.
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
