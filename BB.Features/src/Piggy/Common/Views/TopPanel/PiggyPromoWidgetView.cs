/*
 * The top widget variant used while a promotion is active. SetPromo stores the promotion id, and
 * each SetData rebinds fields, rewards and the countdown timer for that id through the binder.
 * SetPromo must therefore come before SetData, or the binder sees the default id 0.
 */
using BB.Features.Models.Piggy;
using BB.Features.TopPanel.Widgets.Piggy.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using BB.Features.Utils;
using BB.Features.Views.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Piggy.Common.Views.TopPanel
{
    internal class PiggyPromoWidgetView : PiggyWidgetView, IPiggyPromoWidgetView
    {
        private readonly IPiggyPromoFieldsBinder _fieldsBinder;
        private readonly IRewardsComponent _rewardsComponent;
        private readonly IControlComponentHolder _saleRibbonStates;
        private int _promoId;
        private Countdown _timer;

        public PiggyPromoWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPiggyPromoFieldsBinder fieldsBinder)
            : base(rootNode, contentManager)
        {
            _fieldsBinder = fieldsBinder;
            var rewardsContainer = rootNode.FindById<AbstractNode>("rewards_cont");
            if (rewardsContainer != null)
            {
                // The rewards component exists only when the scene has "rewards_cont". Otherwise
                // it stays null and is passed to BindRewards as null.
                _rewardsComponent = new RewardsComponent(rewardsContainer);
            }
            
            _saleRibbonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("sale_ribbon_states");
        }

        public void SetPromo(int promoId)
        {
            _promoId = promoId;
        }

        public void ShowSaleRibbon()
        {
            _saleRibbonStates.ToState("show");
        }

        public override void SetData(PiggyInfoModel data)
        {
            base.SetData(data);
            // The previous countdown is disposed before rebinding, so repeated SetData calls do
            // not leave an older timer attached. On the first call _timer is still null.
            _timer.DisposeIfNotNull();
            _fieldsBinder.BindFields(Content, data, _promoId);
            _fieldsBinder.BindRewards(_rewardsComponent, data, _promoId);
            _fieldsBinder.TryBindTimer(Content, data, _promoId, out _timer);
        }
    }
}
