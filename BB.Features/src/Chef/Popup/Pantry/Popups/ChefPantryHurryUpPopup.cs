/*
 * Hurry-up popup that closes with one of two results. "btn_pick_now" gives NavigateToGoldenPantry,
 * while "btn_pick_later" gives ClosePopup. The countdown reaching the expiration date set through
 * SetData also closes it with ClosePopup. The back button is ignored, so these are its only ways
 * out. ShowAsync and HideAsync run the "show" and "hide" states on the "popup" holder.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Pantry.Popups
{
    internal class ChefPantryHurryUpPopup : Popup<ChefPantryHurryUpPopupResult>, IChefPantryHurryUpPopup
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly TimerCountdownComponent _expirationCountdown;

        public ChefPantryHurryUpPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");

            var pickNowButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_pick_now");
            HandleCloseButton(pickNowButton, ChefPantryHurryUpPopupResult.NavigateToGoldenPantry);

            var pickLaterButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_pick_later");
            HandleCloseButton(pickLaterButton, ChefPantryHurryUpPopupResult.ClosePopup);

            _expirationCountdown = new TimerCountdownComponent(rootNode);
            _expirationCountdown.OnElapsed += OnCountdownElapsed;

            IgnoreBackButton();
        }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        public void SetData(DateTime expirationDate)
        {
            _expirationCountdown.StartTimer(expirationDate);
        }

        protected override void OnDispose()
        {
            // The handler is removed before the countdown is disposed, so disposal cannot call
            // DoClose on a popup that is already going away. Base cleanup runs last.
            _expirationCountdown.OnElapsed -= OnCountdownElapsed;
            _expirationCountdown.Dispose();

            base.OnDispose();
        }

        private void OnCountdownElapsed()
        {
            DoClose(ChefPantryHurryUpPopupResult.ClosePopup);
        }
    }
}
